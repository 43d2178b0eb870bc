/*
 * Server side of the launcher IPC channel. A launcher process calls RegisterServer to attach its
 * handlers and publish this class as a singleton on a port named after its own process ID. Remote
 * calls from LauncherInvocation raise the matching static event, so the handlers run inside the
 * launcher. When no handler is attached, the notification is logged as dropped and the call
 * returns normally.
 */
using System;
using System.Diagnostics;
using OCL_Logging;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting;

namespace RapidRedact
{
	public class LauncherProxy : IpcProxy
	{
		internal static string serviceName = "Launch";

		/// <summary>
		/// Static, so that the instance created by the remoting infrastructure reaches handlers
		/// that were registered before any instance existed.
		/// </summary>
		private static event JobCompleteHandler jobCompleteEvent;
		private static event PrintAbortHandler printAbortEvent;
		private static event ShutDownHandler shutDownEvent;
		private static event RedactProjectHandler RedactProjectEvent;
		private static event StartNextDocumentHandler StartNextDocumentEvent;

		public static void RegisterServer(
			JobCompleteHandler jobCompleteHandler,
			PrintAbortHandler printAbortHandler,
			ShutDownHandler shutDownHandler,
			RedactProjectHandler redactProjectHandler,
			StartNextDocumentHandler startNextDocumentHandler)
		{
			var processID = Process.GetCurrentProcess().Id;
			var portName = GetPortName(processID);
			try
			{
				LauncherProxy.jobCompleteEvent += jobCompleteHandler;
				LauncherProxy.printAbortEvent += printAbortHandler;
				LauncherProxy.shutDownEvent += shutDownHandler;
				LauncherProxy.RedactProjectEvent += redactProjectHandler;
				LauncherProxy.StartNextDocumentEvent += startNextDocumentHandler;
				RegisterSingletonServer(typeof(LauncherProxy), portName, serviceName);
			}
			catch (Exception e)
			{
				// The original error is kept as the inner exception, and the service and port
				// names are added to the message.
				throw new Exception(string.Format("Failed to register {0} service on port {1}", serviceName, portName), e);
			}
		}
		
		public void JobComplete(int jobID, JobResult result)
		{
			if (jobCompleteEvent == null)
			{
				Log.Warning(string.Format("Launcher dropped notification that job {0} completed with result {1}", jobID, result), 1);
				return;
			}
			var eventArgs = new JobCompleteEventArgs(jobID, result);
			// Handlers run synchronously, so an exception thrown by one goes back to the remote
			// caller before the verbose log line is written.
			jobCompleteEvent(this, eventArgs);
			Log.Verbose(string.Format("Launcher handled notification that job {0} completed with result {1}", jobID, result), 1);
		}

		/// <summary>
		/// Liveness ping used by LauncherInvocation.ProxyResponding; apart from a verbose log entry
		/// it has no effect.
		/// </summary>
		public void DoNothing()
		{
			Log.Verbose("Launcher handled do-nothing notification", 1);
		}

		public void PrintAbort()
		{
			if (printAbortEvent == null)
			{
				Log.Warning("Launcher dropped print-abort notification", 1);
				return;
			}
			var eventArgs = new EventArgs();
			printAbortEvent(this, eventArgs);
			Log.Verbose("Launcher handled print-abort notification", 1);
		}

		public void ShutDown(bool force)
		{
			if (shutDownEvent == null)
			{
				Log.Warning(string.Format("Launcher dropped shut-down notification with force = {0}", force), 1);
				return;
			}
			var eventArgs = new ShutDownEventArgs(force);
			shutDownEvent(this, eventArgs);
			Log.Verbose(string.Format("Launcher handled shut-down notification with force = {0}", force), 1);
		}

		public void RedactProject(ProjectSourceType sourceType, string sourceData)
		{
			if (RedactProjectEvent == null)
			{
				Log.Warning("Launcher dropped RedactProject notification", 1);
				return;
			}

			var eventArgs = new RedactProjectEventArgs(sourceType, sourceData);
			RedactProjectEvent(this, eventArgs);
			Log.Verbose("Launcher handled RedactProject notification", 1);
		}

		public void StartNextDocument(int jobId)
		{
			if (StartNextDocumentEvent == null)
			{
				Log.Warning("Launcher dropped StartNextDocument notification", 1);
				return;
			}

			var eventArgs = new StartNextDocumentEventArgs(jobId);
			StartNextDocumentEvent(this, eventArgs);
			Log.Verbose("Launcher handled StartNextDocument notification", 1);
		}

		internal static string GetPortName(int processID)
		{
			// For process 1234 this gives "RR_Launcher_1234"; LauncherInvocation computes the same
			// name from the process it found.
			return string.Format("RR_Launcher_{0}", processID);
		}
	}
}
