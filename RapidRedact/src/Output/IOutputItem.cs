using RapidRedactShared;

namespace RapidRedact
{
	/// <summary>
	/// Something finalising writes: where it goes, its path and whether it is opened afterwards.
	/// </summary>
	public interface IOutputItem
	{
		DestinationMedia Medium { get; }
		string Path { get; set; }
		bool OpenFile { get; }
		bool SaveBesideOriginal { set; }
		string MakeFileName(string baseFileName, DocumentFormats format);
		void SetDefaultFolder(string filePath);
		void SetOpenFileDefault(bool defaultValue);
	}
}
