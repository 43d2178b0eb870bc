using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using OCL_Trapeze;
using RapidRedact;

namespace DocMgr
{
	/// <summary>
	/// Starts a Review Tool for each redaction request and passes the Review Tools' notifications
	/// on to the launchers.
	/// </summary>
	internal class DocumentManager : IDocumentManager
	{
		private readonly Notifier notifier = new MessageBoxNotifier(null);
		private readonly Trapeze trapeze = new RapidRedactTrapeze();
		private readonly RapidRedactTempFileHelper tempFiles = new RapidRedactTempFileHelper("Document Manager");
		private readonly Dictionary<int, ReviewToolInvocation> printerJobs = new Dictionary<int, ReviewToolInvocation>();
		private readonly HashSet<int> cancelledJobs = new HashSet<int>();
		private readonly ManualResetEvent shutDown;
		private int lastJobID;

		public DocumentManager(ManualResetEvent shutDown)
		{
			this.shutDown = shutDown;
		}

		// The Review Tool reads neither the destinations, the password nor the OCR choice.
		public int RedactFile(DestTypes allowedDestinations, string sourceFilePath, bool useDefaultFolders, string password, bool forceOcr, bool thenDelete, string targetsFilePath)
		{
			return StartJob(Source.Document, sourceFilePath, null, targetsFilePath, useDefaultFolders, thenDelete, password);
		}

		public int RedactRecord(DestTypes allowedDestinations, string origin, string sourceFilePath, bool thenDelete)
		{
			return StartJob(Source.Document, sourceFilePath, origin, null, false, thenDelete);
		}

		/// <summary>
		/// The launcher prints the file after this returns; the printed pages belong to this job.
		/// </summary>
		public int RedactFileFromPrinter(DestTypes allowedDestinations, string sourceFilePath, bool useDefaultFolders, string targetsFilePath, bool thenDelete)
		{
			return StartJob(Source.Scanner, sourceFilePath, null, targetsFilePath, useDefaultFolders, thenDelete);
		}

		public int RedactRecordFromPrinter(DestTypes allowedDestinations, string origin, string sourceFilePath, bool thenDelete)
		{
			return StartJob(Source.Scanner, sourceFilePath, origin, null, false, thenDelete);
		}

		/// <summary>
		/// Printing failed, so the Review Tool waiting for the pages is closed without asking to save.
		/// The launcher has already counted the file as skipped, so that job's completion is not passed on.
		/// </summary>
		public void CancelPrinterJob(int jobID)
		{
			ReviewToolInvocation reviewTool;
			lock (this.printerJobs)
			{
				if (!this.printerJobs.TryGetValue(jobID, out reviewTool)) { return; }
				this.printerJobs.Remove(jobID);
				this.cancelledJobs.Add(jobID);
			}
			reviewTool.ShutDown(true);
		}

		public void JobComplete(int jobID, JobResult result)
		{
			lock (this.printerJobs)
			{
				this.printerJobs.Remove(jobID);
				if (this.cancelledJobs.Remove(jobID)) { return; }
			}
			LauncherInvocation.BroadcastJobComplete(jobID, result, this.notifier);
		}

		public void RedactProject(ProjectSourceType sourceType, string sourceData)
		{
			LauncherInvocation.BroadcastRedactProject(sourceType, sourceData, this.notifier);
		}

		public void StartNextDocument(int jobId)
		{
			LauncherInvocation.BroadcastStartNextDocument(jobId, this.notifier);
		}

		public void ShowHelp()
		{
			HelpHelper.ShowHelpPage();
		}

		public void ShutDown()
		{
			this.shutDown.Set();
		}

		/// <summary>
		/// Starts the Review Tool with the job on its command line (see ReviewToolCommandLine). A
		/// printer job's pages arrive later, so its output is named after the printed file.
		/// </summary>
		private int StartJob(Source source, string filePath, string origin, string targetsFilePath, bool useDefaultFolders, bool thenDelete, string password = null)
		{
			// The exception travels back over IPC, so it must be a serializable one.
			if (source == Source.Document && Document.GetProcessingMethod(filePath, this.trapeze) == ProcessingMethod.Print)
			{
				throw new InvalidDataException(string.Format("The Review Tool cannot open \"{0}\": it is not a TIFF, PDF or working file.", Path.GetFileName(filePath)));
			}

			var jobID = Interlocked.Increment(ref this.lastJobID);
			// The Review Tool opens a PDF without a password, so an encrypted one is opened here into
			// a PDF working file. Without the right password the launchers are asked for one, once
			// the launcher that sent this request has the job id.
			if (source == Source.Document && TrapezeFile.GetDocumentType(filePath) == DocumentTypes.Pdf
				&& File.ReadAllText(filePath, Encoding.GetEncoding(28591)).Contains("/Encrypt"))
			{
				var workingFile = this.tempFiles.CreateFile(Path.GetFileNameWithoutExtension(filePath) + ".rrpdf");
				if (!TrapezeFile.ConvertPDFtoRRPDFOK(filePath, workingFile, password ?? "", true, null))
				{
					this.tempFiles.DeleteFile(workingFile);
					ThreadPool.QueueUserWorkItem(_ => LauncherInvocation.BroadcastJobComplete(jobID, JobResult.WaitingForPassword, this.notifier));
					return jobID;
				}
				if (thenDelete) { File.Delete(filePath); }
				filePath = workingFile;
				thenDelete = true;
			}
			var args = string.Format("/job:{0} /source:{1} \"/file:{2}\"", jobID, source, filePath);
			if (origin != null) { args += string.Format(" \"/origin:{0}\"", origin); }
			if (targetsFilePath != null) { args += string.Format(" \"/targets:{0}\"", targetsFilePath); }
			if (source == Source.Scanner) { args += string.Format(" \"/basename:{0}\"", Path.GetFileNameWithoutExtension(filePath)); }
			if (useDefaultFolders) { args += " /defaultfolders"; }
			if (thenDelete) { args += " /thendelete"; }

			var reviewTool = new ReviewToolInvocation(args, this.notifier);
			if (source == Source.Scanner)
			{
				lock (this.printerJobs)
				{
					this.printerJobs.Add(jobID, reviewTool);
				}
			}
			return jobID;
		}
	}
}
