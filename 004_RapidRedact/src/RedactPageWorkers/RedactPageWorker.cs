namespace RapidRedact.RedactPageWorkers
{
	/// <summary>
	/// Signature matches the standard event handler shape, so progress events can use it directly.
	/// </summary>
	public delegate void UpdateProgressDelegate( object sender, UpdateProgressEventArgs e );

}
