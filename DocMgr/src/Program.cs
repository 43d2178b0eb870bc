using System;
using System.Threading;
using OCL_Logging;
using RapidRedact;

namespace DocMgr
{
	static class Program
	{
		/// <summary>
		/// Serves the Document Manager proxy until a ShutDown request arrives.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Log.ModuleName = "Document Manager";
			Log.Level = Settings.LoggingLevel;

			var shutDown = new ManualResetEvent(false);
			DocumentManagerProxy.RegisterServer(new DocumentManager(shutDown));
			shutDown.WaitOne();
			Log.Info("Document Manager shutting down normally");
		}
	}
}
