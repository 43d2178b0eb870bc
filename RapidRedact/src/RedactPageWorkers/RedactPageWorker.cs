using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using OCL_Logging;
using OCL_Trapeze;

namespace RapidRedact.RedactPageWorkers
{
	/// <summary>
	/// Signature matches the standard event handler shape, so progress events can use it directly.
	/// </summary>
	public delegate void UpdateProgressDelegate( object sender, UpdateProgressEventArgs e );


	/// <summary>
	/// Searches pages for the search targets and applies the template in the background. For each
	/// page it asks its owner, through the handlers it was given, for the page's text, sizes and
	/// character rectangles, and hands back a redaction annotation for every match and template
	/// rectangle. The handlers run on the plugin's UI thread.
	/// </summary>
	public class RedactPageWorker
	{
		private const int BusyRetryMilliseconds = 100;
		private const int MaxBusyRetries = 100;
		private const string WarningTitle = "Automatic Redaction";

		private static readonly object Lock = new object();
		private static readonly Dictionary<int, RedactPageWorker> PageWorkers = new Dictionary<int, RedactPageWorker>();
		private static readonly List<Thread> Threads = new List<Thread>();
		private static RedactPageWorker _masterWorker;
		private static int _abortCount;

		private readonly TrapezePlugin _trapezePlugin;
		private readonly EventHandler<ClearPageEventArgs> _clearPage;
		private readonly EventHandler<RedactPageEventArgs> _redactPage;
		private readonly EventHandler<GetPagePropertiesEventArgs> _getPageProperties;
		private readonly EventHandler<GetOcrTextEventArgs> _getOcrText;
		private readonly EventHandler<GetOcrRectsEventArgs> _getOcrRects;
		private readonly EventHandler<InsertRedactionAnnotationEventArgs> _insertRedactionAnnotation;
		private readonly EventHandler<PageRedactedEventArgs> _pageRedacted;
		private readonly EventHandler<GetOkToSearchPageEventArgs> _getOkToSearchPage;
		private readonly UpdateProgressDelegate _updateProgress;
		private readonly int _abortCountAtStart = _abortCount;
		private volatile bool _cancelled;
		private bool _warned;
		private int _generation;
		private Thread _thread;

		public RedactPageWorker(TrapezePlugin trapezePlugin,
								EventHandler<ClearPageEventArgs> clearPage,
								EventHandler<RedactPageEventArgs> redactPage,
								EventHandler<GetPagePropertiesEventArgs> getPageProperties,
								EventHandler<GetOcrTextEventArgs> getOcrText,
								EventHandler<GetOcrRectsEventArgs> getOcrRects,
								EventHandler<InsertRedactionAnnotationEventArgs> insertRedactionAnnotation,
								EventHandler<PageRedactedEventArgs> pageRedacted,
								EventHandler<GetOkToSearchPageEventArgs> getOkToSearchPage = null,
								UpdateProgressDelegate updateProgress = null)
		{
			_trapezePlugin = trapezePlugin;
			_clearPage = clearPage;
			_redactPage = redactPage;
			_getPageProperties = getPageProperties;
			_getOcrText = getOcrText;
			_getOcrRects = getOcrRects;
			_insertRedactionAnnotation = insertRedactionAnnotation;
			_pageRedacted = pageRedacted;
			_getOkToSearchPage = getOkToSearchPage;
			_updateProgress = updateProgress;
		}

		public EventHandler<ShowWarningEventArgs> ShowWarningDelegate { get; set; }

		private bool Stopped => _cancelled || _abortCountAtStart != _abortCount;

		#region Coordination of all workers

		/// <summary>
		/// Tells every running worker to stop at its next step, and frees their pages for new workers;
		/// does not wait for them.
		/// </summary>
		public static void AbortWorkers()
		{
			Interlocked.Increment(ref _abortCount);
			lock (Lock)
				PageWorkers.Clear();
		}

		public static bool MasterWorkerRunning()
		{
			lock (Lock)
				return _masterWorker != null;
		}

		public static void CancelWaitMasterWorker()
		{
			RedactPageWorker master;
			lock (Lock)
				master = _masterWorker;
			if (master == null)
				return;

			master._cancelled = true;
			WaitForEnd(master._thread, Timeout.Infinite);
		}

		public static bool PageHasWorker(int pageNum)
		{
			lock (Lock)
				return PageWorkers.ContainsKey(pageNum);
		}

		/// <summary>
		/// Waits for the page's worker to end, serving its requests meanwhile; false on time-out.
		/// </summary>
		public static bool WaitForWorkerEnd(int pageNum, int timeoutMilliseconds)
		{
			RedactPageWorker worker;
			lock (Lock)
				PageWorkers.TryGetValue(pageNum, out worker);
			return worker == null || WaitForEnd(worker._thread, timeoutMilliseconds);
		}

		/// <summary>
		/// At shut-down: gives the workers still running a little time to end.
		/// </summary>
		public static void LetWorkersEnd()
		{
			List<Thread> threads;
			lock (Lock)
				threads = new List<Thread>(Threads);
			foreach (var thread in threads)
				thread.Join(5000);
		}

		private static bool WaitForEnd(Thread thread, int timeoutMilliseconds)
		{
			var stopwatch = Stopwatch.StartNew();
			while (thread != null && !thread.Join(10))
			{
				if (timeoutMilliseconds != Timeout.Infinite && stopwatch.ElapsedMilliseconds >= timeoutMilliseconds)
					return false;
				Application.DoEvents();
			}
			return true;
		}

		#endregion

		/// <summary>
		/// Starts the master worker, which searches every page in turn.
		/// </summary>
		public void RedactAllPages(int generation, List<SearchTarget> searchTargets, Template template)
		{
			_generation = generation;
			lock (Lock)
				_masterWorker = this;
			Start(() =>
			{
				try
				{
					var pageCount = Call(() => _trapezePlugin.PageCount);
					for (var pageNum = 1; pageNum <= pageCount && !Stopped; pageNum++)
					{
						if (_updateProgress != null)
							Call(() => _updateProgress(this, new UpdateProgressEventArgs(pageNum, pageCount, $"Searching page {pageNum} of {pageCount} for redactions")));
						if (Register(pageNum))
							RedactRegisteredPage(pageNum, searchTargets, template);
					}
				}
				finally
				{
					lock (Lock)
					{
						if (_masterWorker == this)
							_masterWorker = null;
					}
				}
			});
		}

		/// <summary>
		/// Searches one page, on this thread if synchronous, otherwise on a new one.
		/// </summary>
		public void RedactPage(bool synchronous, int generation, int pageNum, List<SearchTarget> searchTargets, Template template)
		{
			_generation = generation;
			lock (Lock)
				PageWorkers[pageNum] = this;
			if (synchronous)
				RedactRegisteredPage(pageNum, searchTargets, template);
			else
				Start(() => RedactRegisteredPage(pageNum, searchTargets, template));
		}

		private void Start(Action work)
		{
			_thread = new Thread(() =>
			{
				try
				{
					work();
				}
				catch (Exception ex)
				{
					// Most likely the plugin went away under the worker.
					Log.Error(ex, "Redaction worker failed");
				}
				finally
				{
					lock (Lock)
						Threads.Remove(Thread.CurrentThread);
				}
			}) { IsBackground = true, Name = nameof(RedactPageWorker) };
			lock (Lock)
				Threads.Add(_thread);
			_thread.Start();
		}

		private bool Register(int pageNum)
		{
			lock (Lock)
			{
				if (PageWorkers.ContainsKey(pageNum))
					return false;
				PageWorkers[pageNum] = this;
				return true;
			}
		}

		private void RedactRegisteredPage(int pageNum, List<SearchTarget> searchTargets, Template template)
		{
			try
			{
				var succeeded = SearchPage(pageNum, searchTargets ?? new List<SearchTarget>(), template);
				if (succeeded.HasValue)
					Ask(_pageRedacted, new PageRedactedEventArgs(pageNum, _generation, succeeded.Value), false);
			}
			catch (Exception ex)
			{
				Log.Error(ex, $"Failed to search page {pageNum} for redactions");
				try
				{
					Warn($"A problem occurred searching page {pageNum} for redactions. Please review this page carefully.\n\n{ex.Message}");
					Ask(_pageRedacted, new PageRedactedEventArgs(pageNum, _generation, false), false);
				}
				catch (Exception ex2)
				{
					Log.Error(ex2, $"Failed to report the failed search of page {pageNum}");
				}
			}
			finally
			{
				lock (Lock)
				{
					if (PageWorkers.TryGetValue(pageNum, out var worker) && worker == this)
						PageWorkers.Remove(pageNum);
				}
			}
		}

		/// <summary>
		/// Whether the page was searched, or null if the worker was stopped or the page needs no search.
		/// </summary>
		private bool? SearchPage(int pageNum, List<SearchTarget> searchTargets, Template template)
		{
			if (_getOkToSearchPage != null)
			{
				var okToSearch = new GetOkToSearchPageEventArgs(pageNum, _generation);
				if (!Ask(_getOkToSearchPage, okToSearch) || !okToSearch.Proceed)
					return null;
			}

			if (!Ask(_clearPage, new ClearPageEventArgs(pageNum, _generation)))
				return null;

			if (template != null && !RedactTemplateRegions(pageNum, template))
				return null;

			if (searchTargets.Count == 0)
				return true;

			var ocrText = new GetOcrTextEventArgs(pageNum, _generation);
			if (!Ask(_getOcrText, ocrText))
				return null;
			if (ocrText.IsError)
			{
				Warn($"The text of page {pageNum} could not be read, so the page was not searched for redaction targets.");
				return false;
			}

			foreach (var searchTarget in searchTargets)
			{
				foreach (var match in searchTarget.FindMatches(ocrText.OcrText))
				{
					var ocrRects = new GetOcrRectsEventArgs(pageNum, _generation, match.Index, match.Index + match.Length - 1);
					if (!Ask(_getOcrRects, ocrRects))
						return null;

					// The rectangles of one match, one per line, form one redaction.
					var redactionId = Guid.NewGuid();
					foreach (var rect in JoinLines(ocrRects.Rectangles))
					{
						var annotation = MakeAnnotation(rect, searchTarget.RedactionSource, searchTarget.ExemptionCodes, searchTarget.ShowLine, searchTarget.RedactionTarget);
						annotation.RedactionID = redactionId;
						annotation.Groups.Add(RR_Annotation.MakeGroupName(RR_Annotation.Properties.MatchedTarget, searchTarget.Name) + "}");
						annotation.Groups.Add(RR_Annotation.MakeGroupName(RR_Annotation.Properties.MatchedRegEx, searchTarget.RegularExpression) + "}");
						if (!Ask(_insertRedactionAnnotation, new InsertRedactionAnnotationEventArgs(pageNum, _generation, annotation)))
							return null;
					}
				}
			}
			return true;
		}

		private bool RedactTemplateRegions(int pageNum, Template template)
		{
			var regions = template.Redactions.Where(r => r.Pages.Contains(pageNum)).ToList();
			GetPagePropertiesEventArgs page = null;
			foreach (var region in regions)
			{
				if (region.IsFullPage)
				{
					if (!Ask(_redactPage, new RedactPageEventArgs(pageNum, _generation, region)))
						return false;
					continue;
				}

				try
				{
					if (page == null && !Ask(_getPageProperties, page = new GetPagePropertiesEventArgs(pageNum, _generation)))
						return false;
				}
				catch (Exception ex) when (ex.GetBaseException() is NotImplementedException)
				{
					// While OCR runs in the background only the current page can be measured; this
					// page is searched when it is shown.
					return false;
				}

				var rect = new WinRect(ToPixels(region.Left, page.XResolution, page.Width), ToPixels(region.Top, page.YResolution, page.Height),
					ToPixels(region.Right, page.XResolution, page.Width), ToPixels(region.Bottom, page.YResolution, page.Height));
				var annotation = MakeAnnotation(rect, Template.RedactionSource, region.ExemptionCodes, region.ShowLine, region.Name);
				annotation.Groups.Add(RR_Annotation.MakeGroupName(RR_Annotation.Properties.RegionName, region.Name) + "}");
				if (!Ask(_insertRedactionAnnotation, new InsertRedactionAnnotationEventArgs(pageNum, _generation, annotation)))
					return false;
			}
			return true;
		}

		private static RR_RectangleRedactionAnnotation MakeAnnotation(WinRect rect, string redactionSource, List<ExemptionCode> exemptionCodes, bool showLine, string redaction)
		{
			using (var codes = ExemptionCodeHelper.ToTrapezeFormat(exemptionCodes, showLine))
			{
				var annotation = new RR_RectangleRedactionAnnotation(rect, redactionSource, codes, exemptionCodes.Count);
				annotation.Groups.Add(RR_Annotation.MakeGroupName(RR_Annotation.Properties.Redaction, redaction) + "}");
				return annotation;
			}
		}

		private static int ToPixels(Measurement measurement, ResolutionScale resolution, int pageSize)
		{
			return Math.Max(0, Math.Min(pageSize, (int)Math.Round(measurement.ToUnit(LengthUnits.Inches) * resolution.Dpi)));
		}

		/// <summary>
		/// Joins the character rectangles of each line into one rectangle, skipping empty ones.
		/// </summary>
		private static List<WinRect> JoinLines(IEnumerable<WinRect> rects)
		{
			var lines = new List<WinRect>();
			foreach (var rect in rects ?? Enumerable.Empty<WinRect>())
			{
				if (rect.Width <= 0 || rect.Height <= 0)
					continue;

				var last = lines.Count - 1;
				if (last >= 0 && rect.Top < lines[last].Bottom && rect.Bottom > lines[last].Top && rect.Left >= lines[last].Left)
				{
					var line = lines[last];
					lines[last] = new WinRect(line.Left, Math.Min(line.Top, rect.Top), Math.Max(line.Right, rect.Right), Math.Max(line.Bottom, rect.Bottom));
				}
				else
				{
					lines.Add(rect);
				}
			}
			return lines;
		}

		/// <summary>
		/// Sends a request until the owner has done it (true), or it is cancelled or the worker stopped
		/// (false). A request left busy is sent again, unless retryWhileBusy is false.
		/// </summary>
		private bool Ask<T>(EventHandler<T> handler, T e, bool retryWhileBusy = true) where T : WorkerEventArgs
		{
			for (var attempt = 0; attempt < MaxBusyRetries && !Stopped; attempt++)
			{
				e.Busy = true;
				Call(() => handler(this, e));
				if (e.CancelReason != null)
				{
					Log.Verbose($"Worker for page {e.PageNum} stopped: {e.CancelReason}");
					return false;
				}

				if (!e.Busy || !retryWhileBusy)
					return true;
				// On the owner's own thread the owner can only stop being busy if its messages run.
				if (_thread == null)
					Application.DoEvents();
				Thread.Sleep(BusyRetryMilliseconds);
			}
			return false;
		}

		private void Warn(string message)
		{
			if (_warned || ShowWarningDelegate == null)
				return;
			_warned = true;
			Call(() => ShowWarningDelegate(this, new ShowWarningEventArgs(WarningTitle, message)));
		}

		private void Call(Action action)
		{
			if (_trapezePlugin.InvokeRequired)
				_trapezePlugin.Invoke(action);
			else
				action();
		}

		private T Call<T>(Func<T> function)
		{
			var result = default(T);
			Call(() => { result = function(); });
			return result;
		}
	}
}
