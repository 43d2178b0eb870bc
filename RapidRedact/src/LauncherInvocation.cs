/*
 * Finds Welcome Launcher and command-line launcher processes and sends them notifications over
 * IPC. Handles are cached per process ID in a static dictionary that is never pruned. Each
 * broadcast scans for launchers under both names, adds handles for new IDs and calls only those
 * whose processes are still running. Each per-launcher send catches and logs its own failures, so
 * one unreachable launcher does not stop the rest. Several of the sends first bring the Welcome
 * Launcher, if running, to the foreground.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using OCL_Logging;
using RapidRedact.Processes;

namespace RapidRedact
{
	public class LauncherInvocation : Invocation
	{
		private static Dictionary<int, LauncherInvocation> launchersByProcessID = new Dictionary<int, LauncherInvocation>();
		private static string welcomeLauncherProcessName = "WelcomeLauncher";
		private static string cmdLineLauncherProcessName = "RapidRedactLauncher";
		/// <summary>
		/// Only the Welcome Launcher is ever started by this class; command-line launchers are
		/// found by name but never launched.
		/// </summary>
		private static string exeName = welcomeLauncherProcessName + ".exe";
		private static string appPath = Path.Combine(ProgramDirectoryPath, exeName);

		private LauncherProxy proxy;

		/// <summary>
		/// Reuses a running Welcome Launcher or starts one, then lets it take the foreground;
		/// failures are reported through the notifier, not thrown.
		/// </summary>
		public static void ShowWelcomeLauncher(Notifier notifier)
		{
			try
			{
				var process = ProcessLauncher.GetExistingInstance(welcomeLauncherProcessName);
				if (process == null)
				{
					process = ProcessLauncher.Run(appPath, "");
				}
				ProcessLauncher.SetForegroundOk(process);
			}
			catch (Exception e)
			{
				notifier.ShowError("Welcome Launcher", e, string.Format("Failed to open {0}", Settings.ProductName));
			}
		}

		public static bool IsWelcomeLauncherRunning()
		{
			return ProcessLauncher.GetExistingInstance(welcomeLauncherProcessName) != null;
		}

		public static void BroadcastJobComplete(int jobID, JobResult result, Notifier notifier)
		{
			// Building the list can throw, because the constructor rethrows connection errors; the
			// sends in the loop catch their own.
			var launchers = GetLaunchers(notifier);

			foreach (var launcher in launchers)
			{
				launcher.JobComplete(jobID, result);
			}
		}

		public static void BroadcastPrintAbort(Notifier notifier)
		{
			var launchers = GetLaunchers(notifier);

			foreach (var launcher in launchers)
			{
				launcher.PrintAbort();
			}
		}

		public static void BroadcastShutDown(bool force, Notifier notifier)
		{
			var launchers = GetLaunchers(notifier);

			foreach (var launcher in launchers)
			{
				launcher.ShutDown(force);
			}
		}

		public static void BroadcastRedactProject(ProjectSourceType sourceType, string sourceData, Notifier notifier)
		{
			var launchers = GetLaunchers(notifier);

			foreach (var launcher in launchers)
			{
				launcher.RedactProject(sourceType, sourceData);
			}
		}

		public static void BroadcastStartNextDocument(int jobID, Notifier notifier)
		{
			var launchers = GetLaunchers(notifier);

			foreach (var launcher in launchers)
			{
				launcher.StartNextDocument(jobID);
			}
		}


		/// <summary>
		/// Private so that handles are created only through EnsureLauncherInList, which keeps one
		/// per process ID.
		/// </summary>
		private LauncherInvocation(Process process, Notifier notifier) : base(process, notifier)
		{
			try
			{
				this.proxy = (LauncherProxy)Activator.GetObject(
					typeof(LauncherProxy),
					GetIpcServerUrl(LauncherProxy.GetPortName(process.Id), LauncherProxy.serviceName));
			}
			catch (Exception e)
			{
				Log.Error(e, string.Format("Failed to connect to existing launcher process {0}", process.Id));
				throw e;
			}
		}

		private static IEnumerable<LauncherInvocation> GetLaunchers(Notifier notifier)
		{
			// Both launcher kinds are scanned on every broadcast, so launchers started since the
			// previous broadcast are picked up.
			FindNewLaunchers(welcomeLauncherProcessName, notifier);
			FindNewLaunchers(cmdLineLauncherProcessName, notifier);

			// A separate list is returned, so callers iterate a snapshot rather than the shared
			// dictionary.
			var result = new List<LauncherInvocation>(launchersByProcessID.Count);
			foreach (var launcher in launchersByProcessID.Values)
			{
				// Cached handles for exited processes stay in the dictionary but are skipped here.
				// A handle with a null process is also skipped.
				if (launcher.process != null && !launcher.process.HasExited)
				{
					result.Add(launcher);
				}
			}
			return result;
		}

		private static void FindNewLaunchers(string processName, Notifier notifier)
		{
			foreach (var process in ProcessLauncher.GetProcessesByName(processName))
			{
				EnsureLauncherInList(process, notifier);
			}
		}

		private static void EnsureLauncherInList(Process process, Notifier notifier)
		{
			// Keyed by process ID, so a process that is already cached is not reconnected.
			if (launchersByProcessID.ContainsKey(process.Id)) { return; }
			
			var newLauncher = new LauncherInvocation(process, notifier);
			launchersByProcessID.Add(process.Id, newLauncher);
		}

		/// <summary>
		/// The Welcome Launcher is raised only when the setting asks for it. A RemotingException is
		/// logged as a warning and any other exception as an error; neither is rethrown.
		/// </summary>
		private void JobComplete(int jobID, JobResult result)
		{
			if (Settings.TrySetForegroundWindowOnJobComplete)
			{
				// For invocations of the Document Manager directly, the Review UI is shown at this point, but the launcher needs to be asked.
				WelcomeLauncherToFront();
			}
			try
			{
				LauncherNotificationHelper.JobComplete(this.proxy, jobID, result);
			}
			catch (RemotingException)
			{
				Log.Warning("Failed to send \"Job complete\" message to Launcher, was it running in the debugger?", 1);
			}
			catch (Exception e)
			{
				Log.Error(e, "Failed to send \"Job complete\" message to Launcher");
			}
		}

		private void PrintAbort()
		{
			WelcomeLauncherToFront();
			try
			{
				LauncherNotificationHelper.PrintAbort(this.proxy);
			}
			catch (RemotingException)
			{
				Log.Warning("Failed to send \"Print abort\" message to Launcher, was it running in the debugger?", 1);
			}
			catch (Exception e)
			{
				Log.Error(e, "Failed to send \"Print abort\" message to Launcher");
			}
		}

		private void ShutDown(bool force)
		{
			// For some reason, a remoting exception still seems to be thrown even when the Launcher has closed.
			WelcomeLauncherToFront();
			try
			{
				LauncherNotificationHelper.ShutDown(this.proxy, force);
			}
			catch (RemotingException)
			{
				Log.Warning("Failed to send \"Shut down\" message to Launcher, was it running in the debugger?", 1);
			}
			catch (Exception e)
			{
				Log.Error(e, "Failed to send \"Shut down\" message to launcher");
			}
		}

		private void WelcomeLauncherToFront()
		{
			Log.Verbose("WelcomeLauncherToFront", 1);
			// Looks up the welcome launcher without changing this handle's process, even when this
			// handle is for a command-line launcher. Nothing is brought forward when none is running.
			var welcomeProcess = ProcessLauncher.GetExistingInstance(welcomeLauncherProcessName);
			if (welcomeProcess != null)
			{
				ProcessLauncher.SetForegroundOk(welcomeProcess);
			}
		}

		private void RedactProject(ProjectSourceType sourceType, string sourceData)
		{
			WelcomeLauncherToFront();
			try
			{
				LauncherNotificationHelper.RedactProject(this.proxy, sourceType, sourceData);
			}
			catch (RemotingException)
			{
				Log.Warning("Failed to send \"Redact Project\" message to Launcher, was it running in the debugger?", 1);
			}
			catch (Exception e)
			{
				Log.Error(e, "Failed to send \"Redact Project\" message to launcher");
			}
		}

		private void StartNextDocument(int jobId)
		{
			// Don't bring window to front - the destination allows force close if email sending fails
			// (for MMC, there's no way to tell if an email helper was cancelled programmatically)
			try
			{
				LauncherNotificationHelper.StartNextDocument(this.proxy, jobId);
			}
			catch (RemotingException)
			{
				Log.Warning("Failed to send \"Start Next Document\" message to Launcher, was it running in the debugger?", 1);
			}
			catch (Exception e)
			{
				Log.Error(e, "Failed to send \"Start Next Document\" message to launcher");
			}
		}

		/// <summary>
		/// Pings with DoNothing; any exception means not responding, and, unlike the Document
		/// Manager check, nothing is logged.
		/// </summary>
		protected override bool ProxyResponding()
		{
			try
			{
				this.proxy.DoNothing();
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}
}
