using OCL_Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;

namespace RapidRedact.Reporting
{
	/// <summary>
	/// Writes HTML documents.  This doesn't implement full HTML, but the subset that we need.
	/// </summary>
	/// <remarks>Use within a 'using' block.</remarks>
	public class HtmlWriter : IDisposable
	{
		/// <summary>
		/// Create an instance.
		/// </summary>
		/// <param name="destination">Stream to write to.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="destination"/> is <b>null</b>.</exception>
		public HtmlWriter(Stream destination)
		{
			// The shared settings set CloseOutput, so disposing this writer closes the caller's
			// stream.
			Initialise(XmlWriter.Create(destination, settings));
		}
		
		
		/// <summary>
		/// Create an instance.
		/// </summary>
		/// <param name="destination">Place to write to.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="destination"/> is <b>null</b>.</exception>
		public HtmlWriter(TextWriter destination)
		{
			Initialise(XmlWriter.Create(destination, settings));
		}
		

		/// <summary>
		/// Initialise this instance.
		/// </summary>
		/// <param name="writer">Place to write to.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="writer"/> is <b>null</b>.</exception>
		private void Initialise(XmlWriter writer)
		{
			this.writer = writer;

			// The doctype is written raw, ahead of any element, so the output starts with a
			// newline and then the HTML 4.01 Strict declaration.
			writer.WriteWhitespace(Environment.NewLine);
			// Need to complete the document type (can't do this through the XmlWriter).
			writer.WriteRaw("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01//EN\" \"http://www.w3.org/TR/html4/strict.dtd\">");
			writer.WriteWhitespace(Environment.NewLine);
		}
		
		
		/// <summary>
		/// Start an open tag.
		/// </summary>
		/// <param name="tagName">Name of tag to start.</param>
		public void StartTag(string tagName)
		{
			StartTag(tagName, NoAttributes);
		}


		/// <summary>
		/// Start an open tag.
		/// </summary>
		/// <param name="tagName">Name of tag to start.</param>
		/// <param name="attributes">Attributes to include with the tag.</param>
		public void StartTag(string tagName, XmlAttributeList attributes)
		{
			writer.WriteStartElement(tagName);

			foreach (KeyValuePair<string, string> attrib in attributes)
			{
				writer.WriteAttributeString(attrib.Key, attrib.Value);
			}
		}


		/// <summary>
		/// End an open tag.
		/// </summary>
		public void EndTag()
		{
			writer.WriteEndElement();
		}

		
		/// <summary>
		/// Write a single tag, with no content.
		/// </summary>
		/// <param name="tagName">Name of tag to write.</param>
		public void WriteTag(string tagName)
		{
			WriteTag(tagName, NoAttributes);
		}

		
		/// <summary>
		/// Write a single tag, with no content.
		/// </summary>
		/// <param name="tagName">Name of tag to write.</param>
		/// <param name="attributes">Attributes to include with the tag.</param>
		public void WriteTag(string tagName, XmlAttributeList attributes)
		{
			writer.WriteStartElement(tagName);

			foreach (KeyValuePair<string, string> attrib in attributes)
			{
				writer.WriteAttributeString(attrib.Key, attrib.Value);
			}

			writer.WriteEndElement();

			// A newline follows empty tags such as br.
			writer.WriteWhitespace(Environment.NewLine);
		}


		/// <summary>
		/// Write a tag containing a piece of content, with no tag attributes.
		/// </summary>
		/// <param name="content">Content to include in the tag.</param>
		/// <param name="tagName">Name of tag.</param>
		public void WriteTag(int content, string tagName)
		{
			WriteTag(content.ToString(), tagName, NoAttributes);
		}


		/// <summary>
		/// Write a tag containing a piece of content.
		/// </summary>
		/// <param name="content">Content to include in the tag.</param>
		/// <param name="tagName">Name of tag.</param>
		/// <param name="attributes">Attributes to include with the tag.</param>
		public void WriteTag(int content, string tagName, XmlAttributeList attributes)
		{
			WriteTag(content.ToString(), tagName, attributes);
		}

		
		/// <summary>
		/// Write a tag containing a piece of content, with no tag attributes.
		/// </summary>
		/// <param name="content">Content to include in the tag.</param>
		/// <param name="tagName">Name of tag.</param>
		public void WriteTag(string content, string tagName)
		{
			WriteTag(content, tagName, NoAttributes);
		}


		/// <summary>
		/// Write a tag containing a piece of content.
		/// </summary>
		/// <param name="content">Content to include in the tag.</param>
		/// <param name="tagName">Name of tag.</param>
		/// <param name="attributes">Attributes to include with the tag.</param>
		public void WriteTag(string content, string tagName, XmlAttributeList attributes)
		{
			StartTag(tagName, attributes);
			// Null content gives an element with no text.
			if (content != null)
			{
				writer.WriteString(content);
			}
			writer.WriteEndElement();
		}


		/// <summary>
		/// Write a tag containing lines from a file, with no tag attributes.
		/// </summary>
		/// <param name="reader">Place to read the file from.</param>
		/// <param name="tagName">Name of tag.</param>
		/// <exception cref="Exception">If the file can't be read.</exception>
		public void WriteTag(TextReader reader, string tagName)
		{
			WriteTag(reader, tagName, NoAttributes);
		}


		/// <summary>
		/// Write a tag containing lines from a file.
		/// </summary>
		/// <param name="reader">Place to read the file from.</param>
		/// <param name="tagName">Name of tag.</param>
		/// <param name="attributes">Attributes to include with the tag.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="reader"/> is <b>null</b>.</exception>
		public void WriteTag(TextReader reader, string tagName, XmlAttributeList attributes)
		{
			// This tag starts on a fresh line.
			writer.WriteWhitespace(Environment.NewLine);

			StartTag(tagName, attributes);

			string st;
			while ((st = reader.ReadLine()) != null)
			{
				// File lines are written raw, without escaping, so the file must hold well-formed
				// markup.
				writer.WriteRaw(st);
				writer.WriteWhitespace(Environment.NewLine);
			}

			EndTag();
		}

		
		/// <summary>
		/// Write a tag containing content from a file, with no tag attributes.
		/// </summary>
		/// <param name="fileName">File to read.</param>
		/// <param name="tagName">Name of tag.</param>
		/// <exception cref="Exception">If the file doesn't exist.</exception>
		public void WriteTagFromFile(string fileName, string tagName)
		{
			WriteTagFromFile(fileName, tagName, NoAttributes);
		}


		/// <summary>
		/// Write a tag containing content from a file.
		/// </summary>
		/// <param name="fileName">File to read.</param>
		/// <param name="tagName">Name of tag.</param>
		/// <param name="attributes">Attributes to include with the tag.</param>
		/// <exception cref="Exception">If the file doesn't exist.</exception>
		public void WriteTagFromFile(string fileName, string tagName, XmlAttributeList attributes)
		{
			String codePath = Assembly.GetAssembly(GetType()).Location;

			String path;
			if (Path.IsPathRooted(fileName))
			{
				path = fileName;
			}
			else
			{
				// A relative name resolves against the folder holding this assembly, not the
				// working directory.
				path = Path.GetDirectoryName(codePath) + "\\" + fileName;
			}


			// FileMode.Open throws if the file is missing, and the finally block releases the file
			// even when writing fails.
			TextReader reader = new StreamReader(File.Open(path, FileMode.Open, FileAccess.Read));

			try
			{
				WriteTag(reader, tagName, attributes);
			}
			finally
			{
				reader.Close();
			}
		}

        
		/// <summary>
		/// Write some HTML.
		/// </summary>
		/// <remarks>
		/// Warning: this is a simple method to write one piece of text as a block, possibly
		/// with embedded returns. It is not a general-purpose method to write raw html content.
		/// </remarks>
		/// <param name="content">Content of tag (can be <b>null</b>); tags, if present, will be escaped.</param>
		public void Write(string content)
		{
			// Note: content is escaped.
			writer.WriteString(content);
		}
		
		#region IDisposable Members


        /// <summary>
        /// Normal Dispose. Provided due to code analysis warning that <see cref="Dispose"/> 
        /// should be overridden.
        /// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}


		/// <summary>
		/// Provided to prevent warning about needing this function.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (disposing)
				{
					// Closing the XmlWriter flushes pending end tags and, through CloseOutput,
					// closes the underlying stream.
					writer.Close();
				}

				disposed = true;
			}
		}

		
		/// <summary>
		/// Finalizer.
		/// </summary>
		~HtmlWriter()
		{
			Dispose(false);
		}
		#endregion

		
		/// <summary>
		/// Code for whether the instance has been disposed of.
		/// </summary>
		private bool disposed = false;

		/// <summary>
		/// Where we write the HTML.
		/// </summary>
		private XmlWriter writer;

        /// <summary>
        /// Indicates no attributes.
        /// </summary>
        private static XmlAttributeList NoAttributes = new XmlAttributeList();


		/// <summary>
		/// The style of writer to use.
		/// </summary>
		private static XmlWriterSettings settings;


		/// <summary>
		/// Set up static data.
		/// </summary>
		static HtmlWriter()
		{
			settings = new XmlWriterSettings();
			// CloseOutput applies to every HtmlWriter, because the settings are static and shared.
			settings.CloseOutput = true;
			settings.Indent = true;
		}
	}
}
