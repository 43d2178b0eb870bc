using RapidRedactShared;

namespace RapidRedact
{
	/// <summary>
	/// Where a redacted or audit copy goes and in which format.
	/// </summary>
	public class DestinationType
	{
		public DestinationType(DestinationMedia medium, DocumentFormats format)
		{
			Medium = medium;
			Format = format;
		}

		public DestinationMedia Medium { get; }

		public DocumentFormats Format { get; }
	}
}
