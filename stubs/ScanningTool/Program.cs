// Stands in for ScanningTool.exe, the program that drives a scanner (a device, not here): it serves
// ScanningToolProxy, says that no scanner is available, and ends on ShutDown or when closed.
using System;
using System.Windows.Forms;
using RapidRedact;

namespace ScanningTool
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			var form = new Form { Text = "Scanning Tool", Width = 360, Height = 120 };
			form.Controls.Add(new Label { Text = "No scanner is available.", Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter });
			ScanningToolProxy.RegisterServer((sender, e) => form.BeginInvoke(new Action(form.Close)));
			Application.Run(form);
		}
	}
}
