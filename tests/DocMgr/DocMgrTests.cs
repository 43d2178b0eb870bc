/*
 * Runs DocMgr.exe as a separate process for each test, reaches its proxy over IPC, and checks the
 * jobs it starts. A started review tool is found among running processes and its command line read
 * back from /proc. Job-complete notices are caught by registering this test as a launcher server.
 * The constructor waits until the proxy answers, Until polls any condition for up to 30 seconds,
 * and Dispose kills DocMgr and deletes the test folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Threading;
using OCL_Trapeze;
using RapidRedact;
using RapidRedact.Processes;
using Xunit;

namespace Tests.DocMgr
{
	/// <summary>
	/// Requests go straight to a running DocMgr.exe's proxy, behind the licence gate of
	/// DocumentManagerInvocation.
	/// </summary>
	public class DocMgrTests : IDisposable
	{
		/// <summary>
		/// The bin folder two levels above the test output folder, where DocMgr.exe is started
		/// from.
		/// </summary>
		private static readonly string BinPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "bin");
		/// <summary>
		/// A field initializer, so each test instance starts its own DocMgr process before the
		/// constructor body runs.
		/// </summary>
		private readonly Process _docMgr = ProcessLauncher.Run(Path.Combine(BinPath, "DocMgr.exe"), "");
		private readonly string _dir = Path.Combine(Path.GetTempPath(), "docmgr-" + Guid.NewGuid().ToString("N"));
		private readonly DocumentManagerProxy _proxy;

		public DocMgrTests()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Invocation).TypeHandle); // registers the IPC client channel
			Directory.CreateDirectory(_dir);
			// The URL joins the port name derived from this DocMgr's process id with the service
			// name, so the proxy reaches this process only.
			_proxy = (DocumentManagerProxy)Activator.GetObject(typeof(DocumentManagerProxy),
				$"ipc://{DocumentManagerProxy.GetPortName(_docMgr.Id)}/{DocumentManagerProxy.serviceName}");
			// DoNothing throws until DocMgr has opened its port; looping on it makes every test
			// start with a proxy that answers.
			Until(() => { try { _proxy.DoNothing(); return true; } catch (Exception) { return false; } });
		}

		public void Dispose()
		{
			_docMgr.Kill();
			Directory.Delete(_dir, true);
		}

		/// <summary>
		/// Polls every 100 ms for up to 30 seconds until get returns a non-default value, then
		/// asserts it, so a timeout fails the test; for bool, false means keep waiting, and for a
		/// reference, null does.
		/// </summary>
		private static T Until<T>(Func<T> get)
		{
			var end = DateTime.Now.AddSeconds(30);
			var value = get();
			while (Equals(value, default(T)) && DateTime.Now < end)
			{
				Thread.Sleep(100);
				value = get();
			}
			Assert.NotEqual(default(T), value);
			return value;
		}

		private static Tuple<Process, ReviewToolCommandLine> ReadCommandLine(Process process)
		{
			try
			{
				// /proc/<pid>/cmdline holds the arguments separated by NUL bytes with a trailing
				// NUL, which is trimmed so no empty last argument appears.
				var args = File.ReadAllText($"/proc/{process.Id}/cmdline").TrimEnd('\0').Split('\0');
				// Only the arguments after the one ending in ScanReviewTool.exe are parsed,
				// dropping anything before it such as the runtime host.
				return Tuple.Create(process, new ReviewToolCommandLine(args.SkipWhile(a => !a.EndsWith("ScanReviewTool.exe")).Skip(1).ToArray()));
			}
			catch (Exception)
			{
				// A process that has exited or can't be read gives null, which the ?. in
				// ReviewToolOf passes over.
				return null;
			}
		}

		/// <summary>
		/// Waits until some ScanReviewTool process has a command line carrying this job id and
		/// returns that process with its parsed command line.
		/// </summary>
		private static Tuple<Process, ReviewToolCommandLine> ReviewToolOf(int jobId) =>
			Until(() => ProcessLauncher.GetProcessesByName("ScanReviewTool").Select(ReadCommandLine).FirstOrDefault(s => s?.Item2.JobId == jobId));

		[Fact]
		public void RedactFileStartsTheReviewToolWithTheJobOnItsCommandLine()
		{
			var file = Path.Combine(_dir, "scan one.tif");
			// The bytes II, 42, 0 form a little-endian TIFF header, enough for the file to be
			// taken as a scan.
			File.WriteAllBytes(file, new byte[] { (byte)'I', (byte)'I', 42, 0 });
			var targets = Path.Combine(_dir, "targets.xml");

			var jobId = _proxy.RedactFile(DestTypes.Default, file, true, null, false, true, targets);

			var started = ReviewToolOf(jobId);
			started.Item1.Kill(); // it shows "Not Licensed"
			var cmd = started.Item2;
			// The command line carries the file, the document source, the targets path and the
			// flags given to RedactFile, with no origin.
			Assert.Equal((file, Source.Document, targets, true, true, false), (cmd.SourceFilePath, cmd.Source, cmd.TargetsFilePath, cmd.UseDefaultFolders, cmd.ThenDelete, cmd.HasOrigin));
		}

		[Fact]
		public void FileTheReviewToolCannotOpenIsRefused()
		{
			var file = Path.Combine(_dir, "notes.txt");
			File.WriteAllText(file, "plain text");

			// A plain text file is refused with an InvalidDataException whose message names the
			// file.
			var e = Assert.Throws<InvalidDataException>(() => _proxy.RedactRecord(DestTypes.Default, "ECM:12", file, true));
			Assert.Contains("cannot open \"notes.txt\"", e.Message);
		}

		[Fact]
		public void LaunchersHearOfCompletedJobsAndOfPasswordsNeededButNotOfCancelledPrinterJobs()
		{
			var received = new System.Collections.Concurrent.ConcurrentQueue<JobCompleteEventArgs>();
			// Every job-complete notice DocMgr sends to a launcher port this test serves lands on
			// the queue.
			LauncherProxy.RegisterServer((s, e) => received.Enqueue(e), null, null, null, null);
			var pdf = Path.Combine(_dir, "locked.pdf");
			int passwordJob;
			// A PDF protected by a user password, so it can't be opened without one.
			using (var document = new PdfSharp.Pdf.PdfDocument())
			{
				document.AddPage();
				document.SecuritySettings.UserPassword = "secret";
				document.Save(pdf);
			}
			// A process named like a launcher, whose launcher port this test serves.
			Process Launcher(string name)
			{
				// exec -a makes the command line look like mono running name.exe, the form
				// GetProcessesByName is waited on to find; read blocks on the redirected input, so
				// the process lives until killed.
				var launcher = Process.Start(new ProcessStartInfo("bash", $"-c \"exec -a mono bash -c read {name}.exe\"") { UseShellExecute = false, RedirectStandardInput = true });
				var portName = LauncherProxy.GetPortName(launcher.Id);
				// A server channel on that launcher's port name lets this test receive what DocMgr
				// sends to that launcher.
				ChannelServices.RegisterChannel(new IpcServerChannel(portName, portName), false);
				Until(() => ProcessLauncher.GetProcessesByName(name).Any(p => p.Id == launcher.Id));
				return launcher;
			}
			using (var launcher = Launcher("WelcomeLauncher"))
			{
				var printerJob = _proxy.RedactFileFromPrinter(DestTypes.Default, Path.Combine(_dir, "letter.docx"), false, null, false);
				ReviewToolOf(printerJob).Item1.Kill();
				// Cancelling first marks the printer job, so its later Cancelled completion must
				// not reach the launcher, as the final assertion checks.
				_proxy.CancelPrinterJob(printerJob);
				_proxy.JobComplete(printerJob, JobResult.Cancelled); // as its Review Tool sends on closing

				passwordJob = _proxy.RedactFile(DestTypes.Default, pdf, false, null, false, false, null);
				// Opening the locked PDF with no password produces a WaitingForPassword notice,
				// waited for here.
				Until(() => received.Any(e => e.JobID == passwordJob));
				// Given the password, a review tool is started on a file of type RRPdf with
				// ThenDelete set.
				var opened = ReviewToolOf(_proxy.RedactFile(DestTypes.Default, pdf, false, "secret", false, false, null));
				opened.Item1.Kill();

				// Job 7 was never started, yet its completion still reaches the Welcome Launcher.
				_proxy.JobComplete(7, JobResult.Cancelled);
				launcher.Kill();
				Assert.Equal(DocumentTypes.RRPdf, TrapezeFile.GetDocumentType(opened.Item2.SourceFilePath));
				Assert.True(opened.Item2.ThenDelete);
			}
			// A command-line launcher, with no Welcome Launcher running, hears of every later job.
			using (var launcher = Launcher("RapidRedactLauncher"))
			{
				_proxy.JobComplete(8, JobResult.Cancelled);
				_proxy.JobComplete(9, JobResult.Cancelled);
				launcher.Kill();
			}
			// The cancelled printer job is absent: the queue holds the password notice and then
			// jobs 7, 8 and 9, in that order.
			Assert.Equal(new[] { (passwordJob, JobResult.WaitingForPassword), (7, JobResult.Cancelled), (8, JobResult.Cancelled), (9, JobResult.Cancelled) },
				received.Select(e => (e.JobID, e.Result)));
		}
	}
}
