/*
 * Server side of the Review Tool IPC channel. The Review Tool process registers five handlers and
 * publishes this class as a singleton on a port named after its process ID. Each remote method
 * raises the matching static event with its arguments. A missing handler is treated differently
 * per call: page additions and messages are logged as dropped, while AllPagesSent, GetJobID and
 * ShutDown throw, and the exception reaches the remote caller.
 */
using System;
using System.Diagnostics;
using System.Runtime.Remoting.Channels;
using System.Threading;
using System.Timers;
using OCL_Logging;
using System.Runtime.Remoting;

namespace RapidRedact
{
	public class ReviewToolProxy : IpcProxy
	{
		internal static string serviceName = "Reviewing";
		
		private static event AddPageHandler addPageEvent;
		private static event AllPagesSentHandler allPagesSentEvent;
		private static event ShowMessageHandler showMessageEvent;
		private static event GetJobIdHandler getJobIdEvent;
		private static event ShutDownHandler shutDownEvent;

		public static void RegisterServer(
			AddPageHandler addPageHandler,
			AllPagesSentHandler allPagesSentHandler,
			ShowMessageHandler showMessageHandler,
			GetJobIdHandler getJobIdHandler,
			ShutDownHandler shutDownHandler)
		{
			var processID = Process.GetCurrentProcess().Id;
			var portName = GetPortName(processID);
			try
			{
				ReviewToolProxy.addPageEvent += addPageHandler;
				ReviewToolProxy.allPagesSentEvent += allPagesSentHandler;
				ReviewToolProxy.showMessageEvent += showMessageHandler;
				ReviewToolProxy.getJobIdEvent += getJobIdHandler;
				ReviewToolProxy.shutDownEvent += shutDownHandler;
				RegisterSingletonServer(typeof(ReviewToolProxy), portName, serviceName);
			}
			catch (Exception e)
			{
				throw new Exception(string.Format("Failed to register {0} service on port {1}", serviceName, portName), e);
			}
		}

		/// <summary>
		/// Passes 0 as the total page count.
		/// </summary>
		public void AddPageFile(int pageNum, string filePath)
		{
			var totalPages = 0;
			AddPageFile(pageNum, totalPages, filePath);
		}

		public void AddPageFile(int pageNum, int totalPages, string filePath)
		{
			// Lowers the priority of the thread running this remote call before any handler work;
			// the setting stays on that thread after the call returns.
			Thread.CurrentThread.Priority = ThreadPriority.BelowNormal;
			if (addPageEvent == null)
			{
				Log.Warning(string.Format("Review Tool dropped request to add page {0} from file {1}", pageNum, filePath), 1);
				return;
			}
			var eventArgs = new AddPageEventArgs(pageNum, totalPages, filePath);
			addPageEvent(this, eventArgs);
			Log.Verbose(string.Format("Review Tool handled request to add page {0} from file {1}", pageNum, filePath), 1);
		}

		public void AllPagesSent(bool documentComplete)
		{
			if (allPagesSentEvent == null)
			{
				throw new Exception("Review Tool dropped notification of all pages sent");
			}
			else
			{
				allPagesSentEvent(this, new AllPagesSentEventArgs(documentComplete));
			}
		}

		public int GetJobID()
		{
			if (getJobIdEvent == null)
			{
				throw new Exception("Review Tool dropped request for job ID");
			}
			else
			{
				var eventArgs = new GetJobIdEventArgs();
				getJobIdEvent(this, eventArgs);
				// The handler reports the ID by setting JobID on the arguments object; with
				// several handlers attached, the last one to set it wins.
				var result = eventArgs.JobID;
				Log.Verbose(string.Format("Review Tool handled request for job ID. ID = {0}", result), 1);
				return result;
			}
		}

		public void ShowMessage(string title, string text, OCL_Logging.LogLevels level, string errorID)
		{
			if (showMessageEvent == null)
			{
				// The format places the level first, so the text reads, for example, "display
				// Warning message" followed by the quoted title and text.
				Log.Warning(string.Format("Review tool dropped request to display {2} message \"{0}\" \"{1}\"", title, text, level), 1);
			}
			else
			{
				var eventArgs = new ShowMessageEventArgs(title, text, level, errorID);
				showMessageEvent(this, eventArgs);
				Log.Verbose(string.Format("Review tool handled request to display {0} message", level), 1);
			}
		}

		public void ShutDown(bool force)
		{
			if (shutDownEvent == null)
			{
				throw new Exception("Review tool dropped shut-down notification");
			}
			else
			{
				shutDownEvent(this, new ShutDownEventArgs(force));
			}
		}

		/// <summary>
		/// Liveness ping; apart from a verbose log entry it has no effect.
		/// </summary>
		public void DoNothing()
		{
			Log.Verbose("Review Tool handled do-nothing notification", 1);
		}

		/// <summary>
		/// For process 1234 this gives "RR_Reviewing_Tool_1234".
		/// </summary>
		internal static string GetPortName(int processID)
		{
			return string.Format("RR_Reviewing_Tool_{0}", processID);
		}
	}
}
