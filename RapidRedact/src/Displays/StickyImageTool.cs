/*
 * Keeps an image tool choice by storing its enum name in the inherited string setting, so it is
 * remembered between runs.
 */
using System;
using OCL_Persist;
using OCL_Trapeze;

namespace RapidRedact.Displays
{
	/// <summary>
	/// The image tool last chosen, remembered between runs.
	/// </summary>
	public class StickyImageTool : StickyString
	{
		private readonly TrapezePlugin.ImageTool _defaultValue;

		public StickyImageTool(string name, TrapezePlugin.ImageTool defaultValue) : base(name)
		{
			_defaultValue = defaultValue;
		}

		public new TrapezePlugin.ImageTool Value
		{
			// If the stored text does not parse as a tool, the constructor's default is returned
			// instead.
			get => Enum.TryParse(base.Value, out TrapezePlugin.ImageTool tool) ? tool : _defaultValue;
			set => base.Value = value.ToString();
		}
	}
}
