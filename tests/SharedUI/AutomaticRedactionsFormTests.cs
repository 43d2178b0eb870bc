/*
 * Checks that confirming Remove All on the automatic redactions form asks once, naming the number
 * of targets, and then leaves SearchTargets empty. TestNotifier answers Yes and records the
 * question instead of showing a message box.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RapidRedact;
using RapidRedactSharedUI;
using Xunit;

namespace Tests.SharedUI
{
	public class AutomaticRedactionsFormTests
	{
		[Fact]
		public void RemoveAllConfirmedEmptiesTheTargetList()
		{
			var notifier = new TestNotifier { Answer = DialogResult.Yes };
			var targets = Enumerable.Range(1, 5).Select(i => (SearchTarget)new PlainTextSearchTarget(Guid.NewGuid(), "t" + i, false, true, null, true)).ToList();
			using (var form = new AutomaticRedactionsForm(null, notifier, null, null, targets, null))
			{
				form.Show();
				typeof(AutomaticRedactionsForm).GetMethod("removeAllSearchTargetsButton_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
				Assert.Equal(new[] { "Delete 5 redaction targets?" }, notifier.Shown);
				Assert.Empty(form.SearchTargets);
			}
		}
	}
}
