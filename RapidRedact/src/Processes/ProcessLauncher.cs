using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using OCL_Logging;

namespace RapidRedact.Processes
{
	/// <summary>
	/// Starts and finds processes: the product's programs, web pages, mail and documents.
	/// </summary>
	public static class ProcessLauncher
	{
		[DllImport("user32.dll")]
		private static extern bool AllowSetForegroundWindow(int processId);

		public static Process Run(string filePath, string arguments)
		{
			Log.Verbose(string.Format("Starting {0} {1}", filePath, arguments), 1);
			return Process.Start(new ProcessStartInfo(filePath, arguments) { UseShellExecute = false });
		}

		/// <summary>
		/// Opens a document in the program the system associates with it. Mono's shell execute
		/// runs the document itself, so there the desktop's opener, xdg-open, is asked instead.
		/// </summary>
		public static void Show(string filePath, ProcessWindowStyle windowStyle = ProcessWindowStyle.Normal)
		{
			if (Type.GetType("Mono.Runtime") != null)
			{
				Run("xdg-open", "\"" + filePath + "\"");
				return;
			}
			Process.Start(new ProcessStartInfo(filePath) { UseShellExecute = true, WindowStyle = windowStyle });
		}

		public static void Browse(string url, IWin32Window owner)
		{
			try
			{
				Show(url);
			}
			catch (Exception e)
			{
				Log.Error(e, string.Format("Failed to browse to {0}", url));
				Notifier.ShowError("Web Page", string.Format("Failed to open the web page {0}.\n\n{1}", url, e.Message), owner);
			}
		}

		/// <summary>
		/// Starts a new e-mail to the address in the user's mail program, with a wait cursor on the
		/// control meanwhile.
		/// </summary>
		public static void SendMail(string address, Control control, IWin32Window owner)
		{
			var cursor = control.Cursor;
			control.Cursor = Cursors.WaitCursor;
			try
			{
				Show("mailto:" + address);
			}
			catch (Exception e)
			{
				Log.Error(e, string.Format("Failed to start an e-mail to {0}", address));
				Notifier.ShowError("E-mail", string.Format("Failed to start an e-mail to {0}.\n\n{1}", address, e.Message), owner);
			}
			finally
			{
				control.Cursor = cursor;
			}
		}

		/// <summary>
		/// The first running process of that name other than this one, or null.
		/// </summary>
		public static Process GetExistingInstance(string processName)
		{
			var currentID = Process.GetCurrentProcess().Id;
			return GetProcessesByName(processName).FirstOrDefault(p => p.Id != currentID && !p.HasExited);
		}

		public static IEnumerable<Process> GetProcessesByName(string processName)
		{
			if (Type.GetType("Mono.Runtime") == null)
			{
				return Process.GetProcessesByName(processName);
			}
			return Process.GetProcesses().Where(p => string.Equals(GetMonoProgramName(p), processName, StringComparison.OrdinalIgnoreCase)).ToList();
		}

		/// <summary>
		/// Under Mono another program's process is named after the runtime; the program is the
		/// first .exe on its command line.
		/// </summary>
		private static string GetMonoProgramName(Process process)
		{
			try
			{
				var args = File.ReadAllText(string.Format("/proc/{0}/cmdline", process.Id)).Split('\0');
				var program = args.Skip(1).FirstOrDefault(arg => arg.EndsWith(".exe", StringComparison.OrdinalIgnoreCase));
				return Path.GetFileName(args[0]).StartsWith("mono") && program != null ? Path.GetFileNameWithoutExtension(program) : process.ProcessName;
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is InvalidOperationException)
			{
				return null;
			}
		}

		/// <summary>
		/// Lets the process bring its window to the front, which a background process cannot do
		/// by itself. Only Windows has this permission; elsewhere there is nothing to grant.
		/// </summary>
		public static void SetForegroundOk(Process process)
		{
			try
			{
				AllowSetForegroundWindow(process.Id);
			}
			catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
			{
				Log.Verbose("No foreground permission to grant on this system", 1);
			}
		}

		public static void TrySetForegroundWindow(Form form)
		{
			try
			{
				if (form.WindowState == FormWindowState.Minimized)
				{
					form.WindowState = FormWindowState.Normal;
				}
				form.Activate();
				form.BringToFront();
			}
			catch (Exception e)
			{
				Log.Warning(string.Format("Failed to bring {0} to the front: {1}", form.Text, e.Message), 1);
			}
		}
	}
}
