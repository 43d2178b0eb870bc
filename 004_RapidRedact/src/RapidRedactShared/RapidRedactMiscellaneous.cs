namespace RapidRedactShared
{
#region Enums
/// <summary>
/// Explicit int values; keep them stable if persisted or exchanged.
/// </summary>
public enum DocumentFormats:int
{
	Pdf = 0,
	Tiff = 1,
	DontCare = 2
};

public enum DestinationMedia:int{
		File = 0,
		Email = 1,
		Printer = 2,
		Trim = 3,
		Ecm = 4,
		ContentManager = 5
	}
#endregion
}
