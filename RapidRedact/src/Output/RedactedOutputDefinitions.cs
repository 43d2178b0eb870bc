/*
 * Keeps the output definitions in memory. The list is loaded on first access from an XML file in
 * the user's local application data folder, and Save writes the whole list back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace RapidRedact
{
	/// <summary>
	/// The user's redacted output definitions, kept in a file between runs. Until one is saved,
	/// three standard definitions.
	/// </summary>
	public static class RedactedOutputDefinitions
	{
		private static readonly string FilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RapidRedact", "Redacted Output Definitions.xml");
		private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(List<RedactedOutputDefinition>));
		/// <summary>
		/// Null until Current is first read. After that, callers change this same list, and the
		/// file changes only when Save is called.
		/// </summary>
		private static List<RedactedOutputDefinition> _current;

		public static List<RedactedOutputDefinition> Current => _current ?? (_current = Load());

		public static void Save()
		{
			// The folder is made first so that the first Save works when it doesn't exist yet.
			// File.Create then replaces any earlier file.
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			using (var stream = File.Create(FilePath))
			{
				Serializer.Serialize(stream, Current);
			}
		}

		private static List<RedactedOutputDefinition> Load()
		{
			if (File.Exists(FilePath))
			{
				using (var stream = File.OpenRead(FilePath))
				{
					// Once a file exists, its list replaces the built-in defaults completely, even
					// if the saved list is empty.
					return (List<RedactedOutputDefinition>)Serializer.Deserialize(stream);
				}
			}
			// All three are set to 300 dpi, but GetResolution gives Greyscale (LetterMedium) 200
			// dpi and Black and White (LetterLow) 150 dpi.
			return new List<RedactedOutputDefinition>
			{
				new RedactedOutputDefinition { Name = "Colour", Description = "Colour pages, best quality", Color = RedactedOutputColor.Color, Quality = RedactedOutputQuality.Best, Resolution = RedactedOutputResolution.Dpi300 },
				new RedactedOutputDefinition { Name = "Greyscale", Description = "Greyscale pages, medium quality", Color = RedactedOutputColor.GrayScale, Quality = RedactedOutputQuality.LetterMedium, Resolution = RedactedOutputResolution.Dpi300 },
				new RedactedOutputDefinition { Name = "Black and White", Description = "Black and white pages, smallest files", Color = RedactedOutputColor.BlackAndWhite, Quality = RedactedOutputQuality.LetterLow, Resolution = RedactedOutputResolution.Dpi300 }
			};
		}
	}
}
