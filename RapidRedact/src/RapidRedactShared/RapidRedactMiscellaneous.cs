/*
 * Declares the output document formats and the destination kinds; each alias name has the same
 * integer value as the member it equals.
 */
namespace RapidRedactShared
{
#region Enums
public enum DocumentFormats:int
{
	Pdf = 0,
	PDF = Pdf,
	Tiff = 1,
	TIFF = Tiff,
	DontCare = 2,
	LeaveUnchanged = DontCare,
	None = DontCare
};

public enum DestinationMedia:int{
		File = 0,
		Email = 1,
		Printer = 2,
		Trim = 3,
		Ecm = 4,
		ContentManager = 5,
		/// <summary>
		/// A value of -1 keeps None apart from every other destination, which use 0 to 5.
		/// </summary>
		None = -1,
		DefaultFolder = File,
		Print = Printer,
		TRIM = Trim,
		ECM = Ecm
	}
#endregion
}
