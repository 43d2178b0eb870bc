/*
 * Each helper writes a verbose log line and then passes its arguments unchanged to the matching
 * proxy call. Because the log line comes first, it is written even when the proxy call then
 * throws. The helpers keep no state.
 */
using OCL_Logging;

namespace RapidRedact
{
	/// <summary>
	/// Sends notifications to a launcher over its proxy. Failures reach the caller, which decides
	/// how to report them.
	/// </summary>
	public static class LauncherNotificationHelper
	{
		public static void JobComplete(LauncherProxy proxy, int jobID, JobResult result)
		{
			Log.Verbose(string.Format("Telling launcher job {0} completed with result {1}", jobID, result), 1);
			proxy.JobComplete(jobID, result);
		}

		public static void PrintAbort(LauncherProxy proxy)
		{
			Log.Verbose("Telling launcher printing was aborted", 1);
			proxy.PrintAbort();
		}

		/// <summary>
		/// The force flag is passed through as given; what it changes is up to the launcher.
		/// </summary>
		public static void ShutDown(LauncherProxy proxy, bool force)
		{
			Log.Verbose(string.Format("Telling launcher to shut down, force = {0}", force), 1);
			proxy.ShutDown(force);
		}

		public static void RedactProject(LauncherProxy proxy, ProjectSourceType sourceType, string sourceData)
		{
			Log.Verbose(string.Format("Telling launcher to redact {0} project", sourceType), 1);
			proxy.RedactProject(sourceType, sourceData);
		}

		/// <summary>
		/// The id given is the job that has just been handled, not the next document.
		/// </summary>
		public static void StartNextDocument(LauncherProxy proxy, int jobId)
		{
			Log.Verbose(string.Format("Telling launcher to start the document after job {0}", jobId), 1);
			proxy.StartNextDocument(jobId);
		}
	}

	/// <summary>
	/// The Scanning Tool counterpart, which so far only asks the tool to shut down.
	/// </summary>
	public static class ScanningToolNotificationHelper
	{
		public static void ShutDown(ScanningToolProxy proxy, bool force)
		{
			Log.Verbose(string.Format("Telling Scanning Tool to shut down, force = {0}", force), 1);
			proxy.ShutDown(force);
		}
	}
}
