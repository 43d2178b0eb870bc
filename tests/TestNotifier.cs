using System.Collections.Generic;
using System.Windows.Forms;
using RapidRedact;

namespace Tests
{
	/// <summary>
	/// Answers every message with Answer instead of showing it, and keeps the texts; the Notifier
	/// base still logs them.
	/// </summary>
	internal sealed class TestNotifier : MessageBoxNotifier
	{
		public TestNotifier() : base(null) { }

		public DialogResult Answer = DialogResult.OK;
		public readonly List<string> Shown = new List<string>();

		protected override DialogResult Show(string title, string text, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
		{
			Shown.Add(text);
			return Answer;
		}
	}
}
