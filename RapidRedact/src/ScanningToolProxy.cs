/*
 * Server side of the Scanning Tool IPC channel: the tool registers one shut-down handler and
 * publishes this class as a singleton on a port named after its process ID, such as
 * "RR_Scanning_Tool_1234" for process 1234.
 */
using System;
using System.Diagnostics;
using OCL_Logging;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting;

namespace RapidRedact
{
	public class ScanningToolProxy : IpcProxy
	{
		internal static string serviceName = "Scanning";
		private static event ShutDownHandler shutDownEvent;

		public static void RegisterServer(ShutDownHandler shutDownHandler)
		{
			var processID = Process.GetCurrentProcess().Id;
			var portName = GetPortName(processID);
			try
			{
				shutDownEvent += shutDownHandler;
				RegisterSingletonServer(typeof(ScanningToolProxy), portName, serviceName);
			}
			catch (Exception e)
			{
				throw new Exception(string.Format("Failed to register {0} service on port {1}", serviceName, portName), e);
			}
		}

		public void ShutDown(bool force)
		{
			// With no handler attached, the request throws instead of being dropped silently.
			if (shutDownEvent == null)
			{
				throw new Exception("Scanning tool dropped shut-down notification");
			}
			else
			{
				shutDownEvent(this, new ShutDownEventArgs(force));
			}
		}

		public void DoNothing()
		{
			Log.Verbose("Scanning Tool handled do-nothing notification", 1);
		}

		internal static string GetPortName(int processID)
		{
			return string.Format("RR_Scanning_Tool_{0}", processID);
		}
	}
}
