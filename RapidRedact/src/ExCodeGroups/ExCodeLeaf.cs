namespace RapidRedact.ExCodeGroups
{
	/// <summary>
	/// A menu entry holding one exemption code.
	/// </summary>
	public class ExCodeLeaf : IExCodeGroupItem
	{
		public ExCodeLeaf(ExemptionCode exemptionCode)
		{
			ExemptionCode = exemptionCode;
		}

		public ExemptionCode ExemptionCode { get; }

		public string Name => ExemptionCode.Code;

		public string Description => ExemptionCode.Description;

		public bool IsMenu => false;
	}
}
