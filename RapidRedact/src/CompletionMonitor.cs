using System;
using System.IO;
using System.Linq;
using OCL_Logging;

namespace RapidRedact
{
	/// <summary>
	/// Lets a Review Tool tell the launcher that a project document is finished. Notifications are
	/// files in a folder that exists only while a monitor of this process is open, read oldest
	/// first.
	/// </summary>
	public class CompletionMonitor : IDisposable
	{
		private static readonly string Folder = Path.Combine(Path.GetTempPath(), RapidRedact.ProductName, "Completion Notifications");
		private static int openMonitors;

		public CompletionMonitor()
		{
			Directory.CreateDirectory(Folder);
			foreach (var file in Directory.GetFiles(Folder))
			{
				File.Delete(file);
			}
			openMonitors++;
			MonitorActive = true;
		}

		public bool MonitorActive { get; private set; }

		/// <summary>
		/// The oldest notification not yet read, or null when there is none.
		/// </summary>
		public string GetNotification()
		{
			var file = Directory.GetFiles(Folder, "*.txt").OrderBy(path => path).FirstOrDefault();
			if (file == null)
			{
				return null;
			}
			var notification = File.ReadAllText(file);
			File.Delete(file);
			return notification;
		}

		/// <summary>
		/// With no monitor open the notification is dropped. A failure to write is logged, and
		/// thrown only when asked for.
		/// </summary>
		public static void SendNotification(string notification, bool throwOnError)
		{
			try
			{
				if (!Directory.Exists(Folder))
				{
					Log.Verbose(string.Format("No completion monitor for notification {0}", notification), 1);
					return;
				}
				var path = Path.Combine(Folder, string.Format("{0:D19}-{1:N}", DateTime.UtcNow.Ticks, Guid.NewGuid()));
				File.WriteAllText(path + ".tmp", notification);
				File.Move(path + ".tmp", path + ".txt");
			}
			catch (Exception e) when (!throwOnError)
			{
				Log.Error(e, string.Format("Failed to send completion notification {0}", notification));
			}
		}

		public void Dispose()
		{
			if (MonitorActive)
			{
				MonitorActive = false;
				if (--openMonitors == 0)
				{
					Directory.Delete(Folder, true);
				}
			}
		}
	}
}
