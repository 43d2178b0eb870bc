/*
 * Base class for handles on other program processes reached through .NET Remoting IPC. It holds
 * the target process and a notifier for user-facing errors, builds server URLs from port and
 * service names, and has subclasses supply the liveness check that WaitForProxyToStartResponding
 * polls. One IPC client channel is registered for the whole application domain.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Remoting;
using System.Threading;
using OCL_Logging;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;

namespace RapidRedact
{
	public abstract class Invocation
	{
		protected Process process = null;
		protected Notifier notifier;

		protected abstract bool ProxyResponding();

		// This means all clients are in this process or below.
		// https://stackoverflow.com/questions/2367011/net-remoting-getting-a-the-tcp-remoting-channel-named-tcpremoting-is-already-r
		static Invocation()
		{
			// Runs once per application domain before any Invocation member is used, rather than
			// once per instance, because the same channel cannot be registered twice.
			ChannelServices.RegisterChannel(new IpcClientChannel(), false);
		}

		protected static string ProgramDirectoryPath
		{
			get
			{
				return GetExeDirectory();
			}
		}

		private static string GetExeDirectory()
		{
			var execPath = Assembly.GetExecutingAssembly().Location;
			return Path.GetDirectoryName(execPath);
		}

		protected static void RegisterClient(Type proxyType, string ipcPortName, string ipcServiceName)
		{
			var url = GetIpcServerUrl(ipcPortName, ipcServiceName);
			// After this, constructing proxyType with new in this application domain yields a
			// proxy for the remote object at url.
			RemotingConfiguration.RegisterWellKnownClientType(proxyType, url);
			Log.Verbose(string.Format("Registered IPC client with URL {0} for proxy {1}", url, proxyType.FullName), 1);
		}
		
		protected static string GetIpcServerUrl(string ipcPortName, string ipcServiceName)
		{
			return string.Format("ipc://{0}/{1}", ipcPortName, ipcServiceName);
		}

		protected Invocation(Notifier notifier)
		{
			this.process = null;
			this.notifier = notifier;
		}

		protected Invocation(Process process, Notifier notifier)
		{
			if (process == null) { throw new ArgumentNullException("process"); }

			this.process = process;
			this.notifier = notifier;
		}

		/// <summary>
		/// Returns "Closed" for an exited process and "Error" when reading the title throws,
		/// instead of passing the exception on.
		/// </summary>
		protected string GetMainWindowTitle()
		{
			if (this.process.HasExited)
			{
				return "Closed";
			}
			try
			{
				return this.process.MainWindowTitle;
			}
			catch (Exception e)
			{
				Log.Error(e, string.Format("Failed to get main window title for process {0}", this.process.Id));
				return "Error";
			}
		}

		/// <summary>
		/// Requires a non-null process. It returns at once if the first ping succeeds; otherwise it
		/// pings every 50 ms until a reply, process exit or maxSecondsToWait. It never throws on
		/// timeout: only a process whose name ends in ".vshost" gets an error shown, others just
		/// log, and the caller goes ahead.
		/// </summary>
		protected void WaitForProxyToStartResponding(double maxSecondsToWait, string before)
		{
			if (ProxyResponding()) { return; }

			var timingID = string.Format("Waiting for process {0} to respond", this.process.Id);
			string message;
			Log.TimingStart(timingID);
			var maxTime = DateTime.Now.AddSeconds(maxSecondsToWait);
			while (!ProxyResponding())
			{
				if (this.process.HasExited)
				{
					message = "Proxy not responding because the process has exited.";
					Log.Info(message, 1);
					break;
				}

				if (DateTime.Now > maxTime)
				{
					if (this.process.ProcessName.EndsWith(".vshost"))
					{
						message = string.Format("Gave up waiting for response before {0}.\n\nIs the proxy running in a debugger?", before);
						this.notifier.ShowError(Settings.ProductName, message);
					}
					else
					{
						message = string.Format("Gave up waiting for response before {0}.", before);
						Log.Info(message, 1);
					}
					break;
				}
				Thread.Sleep(50);
			}
			Log.TimingStop(timingID);
		}
	}
}
