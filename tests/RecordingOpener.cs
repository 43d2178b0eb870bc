using System;
using System.IO;
using System.Threading;
using RapidRedact.Processes;

namespace Tests
{
	/// <summary>
	/// While it lives, an xdg-open first on the PATH that notes the file it is asked to open, if
	/// that file is there.
	/// </summary>
	internal sealed class RecordingOpener : IDisposable
	{
		private readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "opener-" + Guid.NewGuid().ToString("N"))).FullName;
		private readonly string _path = Environment.GetEnvironmentVariable("PATH");

		public RecordingOpener()
		{
			var opened = Path.Combine(_dir, "opened");
			File.WriteAllText(Path.Combine(_dir, "xdg-open"), $"#!/bin/sh\n[ -f \"$1\" ] && echo \"$1\" > '{opened}.new' && mv '{opened}.new' '{opened}'\n");
			ProcessLauncher.Run("chmod", "+x " + Path.Combine(_dir, "xdg-open")).WaitForExit();
			Environment.SetEnvironmentVariable("PATH", _dir + ":" + _path);
		}

		/// <summary>The file it was asked to open, waited for up to ten seconds.</summary>
		public string Opened()
		{
			var opened = Path.Combine(_dir, "opened");
			for (var i = 0; i < 100 && !File.Exists(opened); i++)
				Thread.Sleep(100);
			return File.ReadAllText(opened).Trim();
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("PATH", _path);
			Directory.Delete(_dir, true);
		}
	}
}
