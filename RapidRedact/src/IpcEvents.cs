using System;
using OCL_Logging;

namespace RapidRedact
{
	/// <summary>
	/// How a redaction job ended. The Review Tool and the launchers name the same outcomes
	/// differently.
	/// </summary>
	public enum JobResult
	{
		Succeeded,
		Complete = Succeeded,
		Cancelled,
		WasCancelled = Cancelled,
		WaitingForPassword
	}

	/// <summary>
	/// Where the output of a redaction job may be sent.
	/// </summary>
	[Flags]
	public enum DestTypes
	{
		Default = 0
	}

	public delegate void JobCompleteHandler(object sender, JobCompleteEventArgs e);
	public delegate void PrintAbortHandler(object sender, EventArgs e);
	public delegate void ShutDownHandler(object sender, ShutDownEventArgs e);
	public delegate void RedactProjectHandler(object sender, RedactProjectEventArgs e);
	public delegate void StartNextDocumentHandler(object sender, StartNextDocumentEventArgs e);
	public delegate void AddPageHandler(object sender, AddPageEventArgs e);
	public delegate void AllPagesSentHandler(object sender, AllPagesSentEventArgs e);
	public delegate void ShowMessageHandler(object sender, ShowMessageEventArgs e);
	public delegate void GetJobIdHandler(object sender, GetJobIdEventArgs e);

	public class JobCompleteEventArgs : EventArgs
	{
		public JobCompleteEventArgs(int jobID, JobResult result)
		{
			JobID = jobID;
			Result = result;
		}
		public int JobID { get; }
		public JobResult Result { get; }
	}

	public class ShutDownEventArgs : EventArgs
	{
		public ShutDownEventArgs(bool force)
		{
			Force = force;
		}
		public bool Force { get; }
	}

	public class RedactProjectEventArgs : EventArgs
	{
		public RedactProjectEventArgs(ProjectSourceType sourceType, string sourceData)
		{
			SourceType = sourceType;
			SourceData = sourceData;
		}
		public ProjectSourceType SourceType { get; }
		public string SourceData { get; }
	}

	/// <summary>
	/// One page to add to the document under review; a total of 0 means the page count is not known.
	/// </summary>
	public class AddPageEventArgs : EventArgs
	{
		public AddPageEventArgs(int pageNum, int totalPages, string filePath)
		{
			PageNum = pageNum;
			TotalPages = totalPages;
			FilePath = filePath;
		}
		public int PageNum { get; }
		public int TotalPages { get; }
		public string FilePath { get; }
	}

	public class AllPagesSentEventArgs : EventArgs
	{
		public AllPagesSentEventArgs(bool documentComplete)
		{
			DocumentComplete = documentComplete;
		}
		public bool DocumentComplete { get; }
	}

	public class ShowMessageEventArgs : EventArgs
	{
		public ShowMessageEventArgs(string title, string text, LogLevels level, string errorID)
		{
			Title = title;
			Text = text;
			Level = level;
			ErrorID = errorID;
		}
		public string Title { get; }
		public string Text { get; }
		public LogLevels Level { get; }
		public string ErrorID { get; }
	}

	/// <summary>
	/// The handler fills in JobID.
	/// </summary>
	public class GetJobIdEventArgs : EventArgs
	{
		public int JobID { get; set; }
	}

	/// <summary>
	/// Where the documents of a project come from.
	/// </summary>
	public enum ProjectSourceType
	{
		FileSystem,
		DocumentManager = FileSystem,
		ECM,
		Ecm = ECM,
		ContentManager
	}
}
