/*
 * Drives a single Document Manager process from this process over .NET Remoting IPC. Each request
 * makes sure a Document Manager is running, reusing one found by process name or launching the
 * executable beside this assembly. It then polls the proxy for up to maxWaitTime seconds, lets the
 * process take the foreground and forwards the call with source paths made absolute. The process
 * and proxy fields are always replaced together, because the proxy's IPC address is derived from
 * the process ID. Redaction and project requests check the licence first and rethrow send failures
 * after logging them, while job-complete, help and shut-down requests only log them.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.Remoting.Channels;
using System.Windows.Forms;
using OCL_Logging;
using RapidRedact.Processes;

namespace RapidRedact
{
	public class DocumentManagerInvocation : Invocation
	{
		private static string processName = "DocMgr";
		private static string exeName = processName + ".exe";
		/// <summary>
		/// Resolved once, when the class is first used, to the executable in the same directory as
		/// the executing assembly.
		/// </summary>
		private static string appPath = Path.Combine(ProgramDirectoryPath, exeName);

		private DocumentManagerProxy proxy;
		/// <summary>
		/// WaitForProxyToStartResponding polls every 50 ms, so a Document Manager that never
		/// answers is pinged roughly 320 times before the request is sent anyway.
		/// </summary>
		private const double maxWaitTime = 16.0; // The Document Manager occasionally takes rather a long time to start responding.

		/// <summary>
		/// Starting or attaching here means the proxy is already set for CancelPrinterJob, which
		/// makes no such check of its own.
		/// </summary>
		public DocumentManagerInvocation(Notifier notifier) : base(notifier)
		{
			EnsureDocumentManagerRunning();
		}

		public int RedactFile(
			Form owner, DestTypes allowedDestinations, string sourceFilePath, bool useDefaultFolders, bool thenDelete)
		{
			// The licence is checked here and again in the overload called below, which gets no
			// password, no forced OCR and no targets file.
			if (!LicenseHelper.LicenceChecksOutOk(owner, false)) { throw new RapidRedactException("Failed to redact file", MessageID.NotLicensed); }
			
			return RedactFile(owner, allowedDestinations, sourceFilePath, useDefaultFolders, null, false, thenDelete, null);
		}

		public int RedactFile(
			Form owner, DestTypes allowedDestinations, string sourceFilePath, bool useDefaultFolders, string password, bool forceOcr, bool thenDelete, string targetsFilePath)
		{
			if (!LicenseHelper.LicenceChecksOutOk(owner, false)) { throw new RapidRedactException("Failed to redact file", MessageID.NotLicensed); }

			EnsureDocumentManagerRunning();
			// A timeout or an exited process just ends the wait, so it is the proxy call below
			// that fails, and its exception is logged and rethrown.
			WaitForProxyToStartResponding(maxWaitTime, "redacting file");
			ProcessLauncher.SetForegroundOk(this.process);
			try
			{
				// The path is resolved against this process's current directory before it is
				// handed to the separate Document Manager process.
				sourceFilePath = Path.GetFullPath(sourceFilePath);
				if (targetsFilePath != null) { targetsFilePath = Path.GetFullPath(targetsFilePath); }
				return this.proxy.RedactFile(allowedDestinations, sourceFilePath, useDefaultFolders, password, forceOcr, thenDelete, targetsFilePath);
			}
			catch (Exception e)
			{
				Log.Error(e, "Failed to send RedactFile message to Document Manager");
				throw e;
			}
		}

		public int RedactRecord(Form owner, DestTypes allowDestinations, string origin, string sourceFilePath, bool thenDelete)
		{
			if (!LicenseHelper.LicenceChecksOutOk(owner, false)) { throw new RapidRedactException("Failed to redact file", MessageID.NotLicensed); }

			EnsureDocumentManagerRunning();
			WaitForProxyToStartResponding(maxWaitTime, "redacting record");
			// Foreground permission depends on the setting here, whereas the file and printer
			// redaction calls always grant it.
			if (Settings.TrySetForegroundWindowOnJobComplete)
			{
				// Allow the Document Manager's Review UI to show. It can't do this itself if the DM was launched by our Launcher.
				Log.Info(string.Format("RedactRecord-SetForegroundOk: {0}", this.process.Id), 1);
				ProcessLauncher.SetForegroundOk(this.process);
			}

			try
			{
				sourceFilePath = Path.GetFullPath(sourceFilePath);
				return this.proxy.RedactRecord(allowDestinations, origin, sourceFilePath, thenDelete);
			}
			catch (Exception e)
			{
				Log.Error(e, "Failed to send RedactRecord message to Document Manager");
				throw e;
			}
		}

		public int RedactFileFromPrinter(Form owner, DestTypes allowedDestinations, string sourceFilePath, bool useDefaultFolders, string targetsFilePath, bool thenDelete)
		{
			if (!LicenseHelper.LicenceChecksOutOk(owner, false)) { throw new RapidRedactException("Failed to redact file", MessageID.NotLicensed); }

			EnsureDocumentManagerRunning();
			WaitForProxyToStartResponding(maxWaitTime, "redacting file page-by-page");
			ProcessLauncher.SetForegroundOk(this.process);
			
			try
			{
				sourceFilePath = Path.GetFullPath(sourceFilePath);
				return this.proxy.RedactFileFromPrinter(allowedDestinations, sourceFilePath, useDefaultFolders, targetsFilePath, thenDelete);
			}
			catch (Exception e)
			{
				Log.Error(e, "Failed to send RedactFileFromPrinter message to Document Manager");
				throw e;
			}
		}

		/// <summary>
		/// Uses whatever proxy the last start-or-attach produced, and neither restarts the Document
		/// Manager nor waits for it to respond.
		/// </summary>
		public void CancelPrinterJob(int jobID)
		{
			try
			{
				this.proxy.CancelPrinterJob(jobID);
			}
			catch (Exception e)
			{
				Log.Error(e, "Failed to send CancelPrinterJob message to Document Manager");
				throw e;
			}
		}

		public int RedactRecordFromPrinter(Form owner, DestTypes allowDestinations, string origin, string sourceFilePath, bool thenDelete)
		{
			if (!LicenseHelper.LicenceChecksOutOk(owner, false)) { throw new RapidRedactException("Failed to redact file", MessageID.NotLicensed); }

			EnsureDocumentManagerRunning();
			WaitForProxyToStartResponding(maxWaitTime, "redacting record page-by-page");
			ProcessLauncher.SetForegroundOk(this.process);
			
			try
			{
				sourceFilePath = Path.GetFullPath(sourceFilePath);
				return this.proxy.RedactRecordFromPrinter(allowDestinations, origin, sourceFilePath, thenDelete);
			}
			catch (Exception e)
			{
				Log.Error(e, "Failed to send RedactFileFromPrinter message to Document Manager");
				throw e;
			}
		}

		/// <summary>
		/// Delivery failures are logged and not rethrown, so the caller carries on even if the
		/// Document Manager never got the result.
		/// </summary>
		public void JobComplete(int jobID, JobResult result)
		{
			EnsureDocumentManagerRunning();
			WaitForProxyToStartResponding(maxWaitTime, "reporting job complete");
			if (Settings.TrySetForegroundWindowOnJobComplete)
			{
				// Allow the Document Manager's Review UI to show. It can't do this itself if the DM was launched by our Launcher.
				ProcessLauncher.SetForegroundOk(this.process);
			}

			try
			{
				this.proxy.JobComplete(jobID, result);
			}
			catch (Exception e)
			{
				Log.Error(e, "Failed to send JobComplete message to Document Manager");
			}
		}

		public void ShowHelpTopics()
		{
			EnsureDocumentManagerRunning();
			WaitForProxyToStartResponding(maxWaitTime, "showing help");
			ProcessLauncher.SetForegroundOk(this.process);
			try
			{
				this.proxy.ShowHelp();
			}
			catch (Exception e)
			{
				Log.Error(e, "Failed to send ShowHelp message to Document Manager");
			}
		}

		public void ShutDown()
		{
			if (this.process == null || this.process.HasExited) { return; } // Yep, that's right. Don't try to start a new one to close it.
			// Reached only while the tracked process is alive; a failure to send the request is
			// logged and not rethrown.
			WaitForProxyToStartResponding(maxWaitTime, "shutting down");
			ProcessLauncher.SetForegroundOk(this.process);
			try
			{
				this.proxy.ShutDown();
			}
			catch (Exception e)
			{
				Log.Error(e, "Failed to send ShutDown message to Document Manager");
			}
		}

		public void RedactProject(Form owner, ProjectSourceType sourceType, string sourceData)
		{
			if (!LicenseHelper.LicenceChecksOutOk(owner, false)) { throw new RapidRedactException("Failed to create redact project", MessageID.NotLicensed); }

			EnsureDocumentManagerRunning();
			WaitForProxyToStartResponding(maxWaitTime, "creating redact project");
			ProcessLauncher.SetForegroundOk(this.process);
			try
			{
				this.proxy.RedactProject(sourceType, sourceData);
			}
			catch (Exception e)
			{
				Log.Error(e, "Failed to send RedactProject message to Document Manager");
				throw e;
			}
		}

		public void StartNextDocument(int jobId)
		{
			EnsureDocumentManagerRunning();
			WaitForProxyToStartResponding(maxWaitTime, "triggering next document for redaction");
			ProcessLauncher.SetForegroundOk(this.process);

			try
			{
				this.proxy.StartNextDocument(jobId);
			}
			catch (Exception e)
			{
				Log.Error(e, "Failed to send StartNextDocument message to Document Manager");
				throw e;
			}
		}

		/// <summary>
		/// When the tracked process is null or has exited, the replacement process found or started
		/// gets a fresh proxy. A Document Manager that has closed is therefore replaced on the next
		/// request.
		/// </summary>
		private void EnsureDocumentManagerRunning()
		{
			if (this.process == null || this.process.HasExited)
			{
				this.process = GetDocumentManagerProcess();
				this.proxy = GetDocumentManagerProxy(this.process);
			}
		}

		private static Process GetDocumentManagerProcess()
		{
			var existingProcess = ProcessLauncher.GetExistingInstance(processName);
			// An existing instance found by name takes priority, and only when there is none is a
			// new one launched with empty arguments.
			return existingProcess ?? ProcessLauncher.Run(appPath, "");
		}

		private static DocumentManagerProxy GetDocumentManagerProxy(Process process)
		{
			// The port name is keyed by the server's process ID, so a proxy built for one process
			// never addresses a restarted one.
			var portName = DocumentManagerProxy.GetPortName(process.Id);
			var serviceName = DocumentManagerProxy.serviceName;
			var url = GetIpcServerUrl(portName, serviceName);
			// Activator.GetObject only builds a client-side proxy for the URL; whether the server
			// is reachable shows only when a method is called, which ProxyResponding does.
			return (DocumentManagerProxy)Activator.GetObject(typeof(DocumentManagerProxy), url);
		}

		/// <summary>
		/// Pings the server with the no-op DoNothing call; any exception, such as an IPC port not
		/// yet listening, counts as not responding and is logged at verbose level.
		/// </summary>
		protected override bool ProxyResponding()
		{
			try
			{
				this.proxy.DoNothing();
				Log.Verbose("Document Manager proxy responding", 1);
				return true;
			}
			catch (Exception e)
			{
				Log.Verbose(string.Format("Document Manager proxy not responding: {0}", e.Message), 1);
				return false;
			}
		}
	}
}
