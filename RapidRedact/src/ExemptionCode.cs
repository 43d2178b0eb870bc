namespace RapidRedact
{
	/// <summary>
	/// A freedom-of-information exemption code (such as "s22") and what it stands for, attached to
	/// redactions, search targets and template regions.
	/// </summary>
	public class ExemptionCode
	{
		public ExemptionCode(string code, string description)
		{
			Code = code;
			Description = description;
		}

		public string Code { get; }

		public string Description { get; }
	}
}
