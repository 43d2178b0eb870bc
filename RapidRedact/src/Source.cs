namespace RapidRedact
{
	/// <summary>
	/// Where a review job's document comes from: a whole file, or pages sent one by one (by the
	/// scanner or the printer; ScanNotification is the same value).
	/// </summary>
	public enum Source
	{
		Unknown,
		Document,
		Scanner,
		ScanNotification = Scanner
	}
}
