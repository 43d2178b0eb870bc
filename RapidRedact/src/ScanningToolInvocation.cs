/*
 * Tracks Scanning Tool processes and sends them shut-down requests over IPC. GetAll scans running
 * processes by name, creates and caches a handle for each new process ID, and returns handles only
 * for those still running. The string constructor instead launches a new Scanning Tool, waits up
 * to five seconds for it to answer, and adds itself to the same cache.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.Remoting;
using OCL_Logging;
using RapidRedact.Processes;

namespace RapidRedact
{
	public class ScanningToolInvocation : Invocation
	{
		private static string processName = "ScanningTool";
		private static string exeName = processName + ".exe";
		private static string appPath = Path.Combine(ProgramDirectoryPath, exeName);

		private ScanningToolProxy proxy;
		private static Dictionary<int, ScanningToolInvocation> invocationsByProcessID = new Dictionary<int, ScanningToolInvocation>();

		public static List<ScanningToolInvocation> GetAll(Notifier notifier)
		{
			var result = new List<ScanningToolInvocation>();
			foreach (var p in ProcessLauncher.GetProcessesByName(processName))
			{
				// Exited processes are left out of the result; handles cached for them earlier
				// stay in the dictionary.
				if (!p.HasExited)
				{
					ScanningToolInvocation invocation;
					if (!invocationsByProcessID.ContainsKey(p.Id))
					{
						invocation = new ScanningToolInvocation(p, notifier);
						invocationsByProcessID.Add(p.Id, invocation);
					}
					invocation = invocationsByProcessID[p.Id];
					result.Add(invocation);
				}
			}
			return result;
		}

		public static void BroadcastShutDown(bool force, Notifier notifier)
		{
			var invocations = GetAll(notifier);
			foreach (var i in invocations)
			{
				// Checked again because a process can exit between the scan in GetAll and this
				// call.
				if (i.process != null && !i.process.HasExited)
				{
					i.ShutDown(force);
				}
			}
		}

		/// <summary>
		/// Attaches without waiting for the tool to respond; the proxy is only a client-side
		/// address until a method is called on it.
		/// </summary>
		public ScanningToolInvocation(Process process, Notifier notifier) : base(process, notifier)
		{
			try
			{
				this.proxy = (ScanningToolProxy)Activator.GetObject(
					typeof(ScanningToolProxy),
					GetIpcServerUrl(ScanningToolProxy.GetPortName(process.Id), ScanningToolProxy.serviceName));
			}
			catch (Exception e)
			{
				Log.Error(e, string.Format("Failed to connect to existing Scanning Tool process {0}", process.Id));
				throw e;
			}
		}

		/// <summary>
		/// Launch failures are logged and shown through the notifier rather than thrown, so the
		/// object is still created and its process or proxy may stay null.
		/// </summary>
		public ScanningToolInvocation(string args, Notifier notifier) : base(notifier)
		{
			try
			{
				this.process = ProcessLauncher.Run(appPath, args);
				this.proxy = (ScanningToolProxy)Activator.GetObject(
					typeof(ScanningToolProxy),
					GetIpcServerUrl(ScanningToolProxy.GetPortName(this.process.Id), ScanningToolProxy.serviceName));
				// The wait ends without throwing on timeout, so the handle is cached even if the
				// tool has not answered yet.
				WaitForProxyToStartResponding(5.0 ,"starting scanning");
				invocationsByProcessID.Add(this.process.Id, this);
			}
			catch (Exception e)
			{
				Log.Error(e, string.Format("Failed to launch Scanning Tool with command-line arguments {0}", args));
				notifier.ShowError("Launch Scanning Tool", e, "A problem occurred while opening the scanning window.");
			}
		}

		public string Name
		{
			get { return GetMainWindowTitle(); }
		}

		public bool IsResponding
		{
			get { return ProxyResponding(); }
		}

		public bool IsRunning
		{
			get { return !this.process.HasExited; }
		}

		public void Show()
		{
			ProcessLauncher.SetForegroundOk(this.process);
		}

		public override string ToString()
		{
			return string.Format("Scanning tool in process #{0}", this.process.Id);
		}

		public void ShutDown(bool force)
		{
			try
			{
				this.Show();
				ScanningToolNotificationHelper.ShutDown(this.proxy, force);
			}
			catch (RemotingException e)
			{
				// A RemotingException is shown to the user as a hidable error; any other failure
				// is only logged.
				notifier.ShowHidableError("Closing Scanning Window", e, "Failed to send Shut Down", "Failed to tell Scanning Tool to shut down");
			}
			catch (Exception e)
			{
				Log.Error(e, "Failed to tell Scanning Tool to shut down");
			}
		}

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
