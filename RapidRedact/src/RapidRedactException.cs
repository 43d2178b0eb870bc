using System;

namespace RapidRedact
{
	public enum MessageID
	{
		None,
		NotLicensed
	}

	/// <summary>
	/// A failure of the product's own, with the ID of the message that explains it.
	/// </summary>
	public class RapidRedactException : Exception
	{
		public RapidRedactException(string message) : this(message, MessageID.None)
		{
		}

		public RapidRedactException(string message, MessageID messageID) : base(message)
		{
			MessageID = messageID;
		}

		public MessageID MessageID { get; }
	}
}
