/*
 * Lets other product processes reach this process's Document Manager over IPC. RegisterServer
 * stores the manager in a static field and publishes this proxy type as a singleton, on a port
 * named after the current process id. Each remote call lands on the proxy. The proxy logs some of
 * the requests and passes every call on, with its arguments unchanged, to the stored manager,
 * returning the manager's result where there is one. RegisterServer must run before any client
 * call, because every forwarding method reads the static manager.
 */
using System;
using System.Diagnostics;
using OCL_Logging;

namespace RapidRedact
{
	/// <summary>
	/// The work the Document Manager does for the requests its proxy receives.
	/// </summary>
	public interface IDocumentManager
	{
		int RedactFile(DestTypes allowedDestinations, string sourceFilePath, bool useDefaultFolders, string password, bool forceOcr, bool thenDelete, string targetsFilePath);
		int RedactFileFromPrinter(DestTypes allowedDestinations, string sourceFilePath, bool useDefaultFolders, string targetsFilePath, bool thenDelete);
		int RedactRecord(DestTypes allowedDestinations, string origin, string sourceFilePath, bool thenDelete);
		int RedactRecordFromPrinter(DestTypes allowedDestinations, string origin, string sourceFilePath, bool thenDelete);
		void CancelPrinterJob(int jobID);
		void JobComplete(int jobID, JobResult result);
		void RedactProject(ProjectSourceType sourceType, string sourceData);
		void StartNextDocument(int jobId);
		void ShowHelp();
		void ShutDown();
	}

	/// <summary>
	/// Server side of the Document Manager channel. Requests from launchers and Review Tools are
	/// passed to the Document Manager registered in this process.
	/// </summary>
	public class DocumentManagerProxy : IpcProxy
	{
		internal static string serviceName = "DocumentManager";

		/// <summary>
		/// This is static because remoting creates the served instance itself, so the manager
		/// cannot be passed to a constructor. It is set in RegisterServer and read by every
		/// forwarding call.
		/// </summary>
		private static IDocumentManager manager;

		public static void RegisterServer(IDocumentManager documentManager)
		{
			// The port name is built from this process's id, so a client needs the Document
			// Manager's process id to build the same name with GetPortName.
			var portName = GetPortName(Process.GetCurrentProcess().Id);
			try
			{
				// The manager is stored before registration so that it is already in place when
				// the first request arrives. If registration then fails, it stays stored.
				manager = documentManager;
				RegisterSingletonServer(typeof(DocumentManagerProxy), portName, serviceName);
			}
			catch (Exception e)
			{
				// Any channel or registration failure is rethrown with the service and port names,
				// and the cause is kept as the inner exception.
				throw new Exception(string.Format("Failed to register {0} service on port {1}", serviceName, portName), e);
			}
		}

		public int RedactFile(DestTypes allowedDestinations, string sourceFilePath, bool useDefaultFolders, string password, bool forceOcr, bool thenDelete, string targetsFilePath)
		{
			Log.Verbose(string.Format("Document Manager asked to redact file {0}", sourceFilePath), 1);
			return manager.RedactFile(allowedDestinations, sourceFilePath, useDefaultFolders, password, forceOcr, thenDelete, targetsFilePath);
		}

		public int RedactFileFromPrinter(DestTypes allowedDestinations, string sourceFilePath, bool useDefaultFolders, string targetsFilePath, bool thenDelete)
		{
			Log.Verbose(string.Format("Document Manager asked to redact file {0} page by page", sourceFilePath), 1);
			return manager.RedactFileFromPrinter(allowedDestinations, sourceFilePath, useDefaultFolders, targetsFilePath, thenDelete);
		}

		public int RedactRecord(DestTypes allowedDestinations, string origin, string sourceFilePath, bool thenDelete)
		{
			Log.Verbose(string.Format("Document Manager asked to redact record {0}", origin), 1);
			return manager.RedactRecord(allowedDestinations, origin, sourceFilePath, thenDelete);
		}

		public int RedactRecordFromPrinter(DestTypes allowedDestinations, string origin, string sourceFilePath, bool thenDelete)
		{
			Log.Verbose(string.Format("Document Manager asked to redact record {0} page by page", origin), 1);
			return manager.RedactRecordFromPrinter(allowedDestinations, origin, sourceFilePath, thenDelete);
		}

		public void CancelPrinterJob(int jobID)
		{
			manager.CancelPrinterJob(jobID);
		}

		public void JobComplete(int jobID, JobResult result)
		{
			Log.Verbose(string.Format("Document Manager told job {0} completed with result {1}", jobID, result), 1);
			manager.JobComplete(jobID, result);
		}

		public void RedactProject(ProjectSourceType sourceType, string sourceData)
		{
			manager.RedactProject(sourceType, sourceData);
		}

		public void StartNextDocument(int jobId)
		{
			manager.StartNextDocument(jobId);
		}

		public void ShowHelp()
		{
			manager.ShowHelp();
		}

		public void ShutDown()
		{
			manager.ShutDown();
		}

		/// <summary>
		/// This only writes a log line. Calling it has no effect on the manager.
		/// </summary>
		public void DoNothing()
		{
			Log.Verbose("Document Manager handled do-nothing notification", 1);
		}

		/// <summary>
		/// For example, process 1234 gives RR_Document_Manager_1234.
		/// </summary>
		internal static string GetPortName(int processID)
		{
			return string.Format("RR_Document_Manager_{0}", processID);
		}
	}
}
