using System.Windows.Forms;
using OCL_Logging;
using OCL_Trapeze;

namespace RapidRedact
{
	public static partial class RapidRedact
	{
		// Every plugin of this process offers the visible exemption-code groups in its code dialog and menu.
		static RapidRedact()
		{
			TrapezePlugin.ExemptionCodeSource = ExemptionCodeHelper.GetVisibleGroupCodes;
		}

		/// <summary>
		/// A plugin for the view, placed and sized like the placeholder that marks its place.
		/// </summary>
		public static TrapezePlugin MakeTrapezePlugin(Control view, Trapeze trapeze, Panel placeholder)
		{
			PerformTrimChecks(trapeze, view);
			var plugin = new TrapezePlugin
			{
				Name = "trapezePlugin",
				Location = placeholder.Location,
				Size = placeholder.Size,
				Anchor = placeholder.Anchor,
				Dock = placeholder.Dock,
				TabIndex = placeholder.TabIndex
			};
			// The default zoom of the Reviewing settings: a fit, or a percentage.
			if (Settings.ZoomFit == TrapezePlugin.ZoomFitTo.NONE)
				plugin.ZoomFactor = Settings.ZoomFactor / 100;
			else
				plugin.ZoomFit = Settings.ZoomFit;
			return plugin;
		}

		/// <summary>
		/// Called before a plugin is made: logs when the TRIM integration is licensed and chosen
		/// but the engine cannot reach TRIM.
		/// </summary>
		public static void PerformTrimChecks(Trapeze trapeze, Control owner)
		{
			if (Feature.TrimIntegration.Licensed
				&& Settings.ContentManagerConnection == Settings.ContentManagerConnectionType.Connect
				&& !trapeze.TrimIsAvailable)
			{
				Log.Warning("The TRIM integration is licensed but TRIM is not available", 1);
			}
		}

		public static bool TrimIsAvailable(Trapeze trapeze, TrapezePlugin plugin)
		{
			return plugin != null && trapeze.TrimIsAvailable;
		}
	}
}
