/*
 * Shows notifications to the user and asks questions. The base class chooses the text, buttons,
 * icon and log level, and a subclass decides how a message appears by overriding the one abstract
 * Show. Each instance method logs where needed, joins any extra detail after a blank line, and
 * then calls Show. Hidable messages also check a stored per-ID flag. The static members skip Show
 * and call MessageBox directly with an optional owner. MessageBoxNotifier is the concrete
 * notifier, and it shows each message in a box owned by its window.
 */
using System;
using System.Windows.Forms;
using OCL_Logging;
using OCL_Persist;

namespace RapidRedact
{
	/// <summary>
	/// Tells the user things and asks them questions. Every message is logged as well. The static
	/// members show message boxes for code that has no notifier.
	/// </summary>
	public abstract class Notifier
	{
		/// <summary>
		/// Every instance method displays through this method. The returned button lets the Ask
		/// methods report the user's choice.
		/// </summary>
		protected abstract DialogResult Show(string title, string text, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton);

		public static void ShowError(string title, string message, IWin32Window owner = null)
		{
			Log.Error(string.Format("{0}: {1}", title, message), 1);
			MessageBox.Show(owner, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		public static void ShowMessage(string title, string message, IWin32Window owner)
		{
			Log.Info(string.Format("{0}: {1}", title, message), 1);
			MessageBox.Show(owner, message, title, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// The explanation comes first and the question after a blank line, so the question ends
		/// the box.
		/// </summary>
		public static DialogResult AskYesNo(IWin32Window owner, string title, string question, string message, MessageBoxDefaultButton defaultButton)
		{
			return MessageBox.Show(owner, Join(message, question), title, MessageBoxButtons.YesNo, MessageBoxIcon.Question, defaultButton);
		}

		public void ShowError(string title, string message)
		{
			Log.Error(string.Format("{0}: {1}", title, message), 1);
			Show(title, message, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
		}

		/// <summary>
		/// The log gets the whole exception, but the user sees only the caller's text followed by
		/// the exception's Message.
		/// </summary>
		public void ShowError(string title, Exception e, string message)
		{
			Log.Error(e, string.Format("{0}: {1}", title, message));
			Show(title, Join(message, e.Message), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
		}

		public void ShowWarning(string title, string message)
		{
			Log.Warning(string.Format("{0}: {1}", title, message), 1);
			Show(title, message, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
		}

		public void ShowInfo(string title, string message)
		{
			Log.Info(string.Format("{0}: {1}", title, message), 1);
			Show(title, message, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
		}

		public void ShowMessage(string title, string message)
		{
			Log.Info(string.Format("{0}: {1}", title, message), 1);
			Show(title, message, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
		}

		/// <summary>
		/// Goes through ShowHidableMessage, so an event that carries an ErrorID can be turned off
		/// like any other hidable message.
		/// </summary>
		public void ShowMessage(ShowMessageEventArgs e)
		{
			ShowHidableMessage(e.Level, e.Title, e.Text, e.ErrorID);
		}

		public void ShowHidableError(string title, Exception e, string message, string errorID)
		{
			Log.Error(e, string.Format("{0}: {1}", title, message));
			ShowHidableMessage(LogLevels.Error, title, Join(message, e.Message), errorID);
		}

		/// <summary>
		/// A message the user can choose not to see again; it is remembered under its errorID. A
		/// message without an ID is always shown.
		/// </summary>
		public void ShowHidableMessage(LogLevels level, string title, string text, string errorID)
		{
			// The stored key includes errorID, so each ID keeps its own choice. The default of
			// false means a message is shown until the user declines it.
			var hidden = new StickyBool("Hide message " + errorID, false);
			if (!string.IsNullOrEmpty(errorID) && hidden.Value)
			{
				Log.Info(string.Format("Hidden message {0}: {1}", title, text), 1);
				return;
			}
			// Any level other than Error or Warning gets the information icon.
			var icon = level == LogLevels.Error ? MessageBoxIcon.Error : level == LogLevels.Warning ? MessageBoxIcon.Warning : MessageBoxIcon.Information;
			if (string.IsNullOrEmpty(errorID))
			{
				Show(title, text, MessageBoxButtons.OK, icon, MessageBoxDefaultButton.Button1);
				return;
			}
			// Yes is the default button, so pressing Enter keeps the message. Only an explicit No
			// sets the flag, and this method never sets it back to false.
			if (Show(title, Join(text, "Show this message again?"), MessageBoxButtons.YesNo, icon, MessageBoxDefaultButton.Button1) == DialogResult.No)
			{
				hidden.Value = true;
			}
		}

		public DialogResult AskYesNo(string title, string question, MessageBoxDefaultButton defaultButton)
		{
			return Show(title, question, MessageBoxButtons.YesNo, MessageBoxIcon.Question, defaultButton);
		}

		public DialogResult AskYesNo(string title, string question, string message, MessageBoxDefaultButton defaultButton)
		{
			return Show(title, Join(message, question), MessageBoxButtons.YesNo, MessageBoxIcon.Question, defaultButton);
		}

		/// <summary>
		/// OK means add.
		/// </summary>
		public DialogResult AskAdd(string title, string question, string message)
		{
			return Show(title, Join(message, question), MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
		}

		/// <summary>
		/// Yes saves, No discards, Cancel goes back.
		/// </summary>
		public DialogResult AskSave(string title, string message, MessageBoxDefaultButton defaultButton, MessageBoxIcon icon)
		{
			return Show(title, message, MessageBoxButtons.YesNoCancel, icon, defaultButton);
		}

		/// <summary>
		/// For example, message "Saving failed." with more "Disk full" gives "Saving failed.", an
		/// empty line, then "Disk full".
		/// </summary>
		private static string Join(string message, string more)
		{
			return string.Format("{0}{1}{1}{2}", message, Environment.NewLine, more);
		}
	}

	/// <summary>
	/// Shows the notifications in message boxes owned by a window.
	/// </summary>
	public class MessageBoxNotifier : Notifier
	{
		/// <summary>
		/// Used for every Show call, so all of this notifier's boxes belong to the same window.
		/// </summary>
		private readonly IWin32Window _owner;

		public MessageBoxNotifier(IWin32Window owner)
		{
			_owner = owner;
		}

		protected override DialogResult Show(string title, string text, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
		{
			return MessageBox.Show(_owner, text, title, buttons, icon, defaultButton);
		}
	}
}
