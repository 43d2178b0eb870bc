using System;
using System.IO;
using OCL_Logging;
using RapidRedact.Processes;

namespace RapidRedact
{
	/// <summary>
	/// Client-side handle on a Review Tool that the Document Manager starts for one job.
	/// </summary>
	public class ReviewToolInvocation : Invocation
	{
		private static string appPath = Path.Combine(ProgramDirectoryPath, "ScanReviewTool.exe");

		private ReviewToolProxy proxy;
		private const double maxWaitTime = 16.0;

		public ReviewToolInvocation(string args, Notifier notifier) : base(notifier)
		{
			this.process = ProcessLauncher.Run(appPath, args);
			this.proxy = (ReviewToolProxy)Activator.GetObject(
				typeof(ReviewToolProxy),
				GetIpcServerUrl(ReviewToolProxy.GetPortName(this.process.Id), ReviewToolProxy.serviceName));
		}

		/// <summary>
		/// A Review Tool that has just started may not serve its proxy yet, so this waits for it.
		/// </summary>
		public void ShutDown(bool force)
		{
			WaitForProxyToStartResponding(maxWaitTime, "ending the job");
			try
			{
				this.proxy.ShutDown(force);
			}
			catch (Exception e)
			{
				Log.Error(e, "Failed to tell Review Tool to shut down");
			}
		}

		protected override bool ProxyResponding()
		{
			try
			{
				this.proxy.DoNothing();
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}
}
