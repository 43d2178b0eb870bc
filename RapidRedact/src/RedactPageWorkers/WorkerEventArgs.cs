using System;
using System.Collections.Generic;
using OCL_Trapeze;

namespace RapidRedact.RedactPageWorkers
{
	/// <summary>
	/// Base of the requests a worker makes to its owner. The worker sends each with Busy set; the
	/// owner clears Busy when it has done the request, or sets CancelReason to stop the worker.
	/// A request left busy without a reason is sent again a little later.
	/// </summary>
	public class WorkerEventArgs : EventArgs
	{
		public WorkerEventArgs(int pageNum, int generation)
		{
			PageNum = pageNum;
			Generation = generation;
		}

		public int PageNum { get; }

		public int Generation { get; }

		public bool Busy { get; set; } = true;

		public string CancelReason { get; set; }
	}

	public class GetOkToSearchPageEventArgs : WorkerEventArgs
	{
		public GetOkToSearchPageEventArgs(int pageNum, int generation) : base(pageNum, generation) { }

		public bool Proceed { get; set; }
	}

	public class ClearPageEventArgs : WorkerEventArgs
	{
		public ClearPageEventArgs(int pageNum, int generation) : base(pageNum, generation) { }
	}

	/// <summary>
	/// Asks for a template's whole-page redaction of the page.
	/// </summary>
	public class RedactPageEventArgs : WorkerEventArgs
	{
		public RedactPageEventArgs(int pageNum, int generation, TemplateRedaction redaction) : base(pageNum, generation)
		{
			Redaction = redaction;
		}

		public TemplateRedaction Redaction { get; }
	}

	public class GetPagePropertiesEventArgs : WorkerEventArgs
	{
		public GetPagePropertiesEventArgs(int pageNum, int generation) : base(pageNum, generation) { }

		public int Width { get; set; }

		public int Height { get; set; }

		public ResolutionScale XResolution { get; set; }

		public ResolutionScale YResolution { get; set; }
	}

	public class GetOcrTextEventArgs : WorkerEventArgs
	{
		public GetOcrTextEventArgs(int pageNum, int generation) : base(pageNum, generation) { }

		public int OcrTextPageNum => PageNum;

		public string OcrText { get; set; }

		public bool IsError { get; set; }
	}

	/// <summary>
	/// Asks for the rectangles of the page's text characters Start to End, both included.
	/// </summary>
	public class GetOcrRectsEventArgs : WorkerEventArgs
	{
		public GetOcrRectsEventArgs(int pageNum, int generation, int start, int end) : base(pageNum, generation)
		{
			Start = start;
			End = end;
		}

		public int Start { get; }

		public int End { get; }

		public List<WinRect> Rectangles { get; set; }
	}

	public class InsertRedactionAnnotationEventArgs : WorkerEventArgs
	{
		public InsertRedactionAnnotationEventArgs(int pageNum, int generation, RR_RectangleRedactionAnnotation annotation) : base(pageNum, generation)
		{
			Annotation = annotation;
		}

		public RR_RectangleRedactionAnnotation Annotation { get; }
	}

	public class PageRedactedEventArgs : WorkerEventArgs
	{
		public PageRedactedEventArgs(int pageNum, int generation, bool succeeded) : base(pageNum, generation)
		{
			Succeeded = succeeded;
		}

		public bool Succeeded { get; }
	}

	public class UpdateProgressEventArgs : EventArgs
	{
		public UpdateProgressEventArgs(int pageNum, int pageCount, string message)
		{
			PageNum = pageNum;
			PageCount = pageCount;
			Message = message;
		}

		public int PageNum { get; }

		public int PageCount { get; }

		public string Message { get; }

		public override string ToString() => Message;
	}

	public class ShowWarningEventArgs : EventArgs
	{
		public ShowWarningEventArgs(string title, string message)
		{
			Title = title;
			Message = message;
		}

		public string Title { get; }

		public string Message { get; }

		public override string ToString() => $"{Title}: {Message}";
	}
}
