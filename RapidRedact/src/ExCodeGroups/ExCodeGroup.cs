using System.Collections.Generic;

namespace RapidRedact.ExCodeGroups
{
	/// <summary>
	/// A named group of exemption codes arranged as a menu tree. Visible groups are offered in the
	/// exemption code menu and dialog.
	/// </summary>
	public class ExCodeGroup : ExCodeMenu
	{
		public ExCodeGroup(string name, string description, List<IExCodeGroupItem> items, List<ExCodeRegion> regions, ExCodeGroupStorage storage)
			: base(name, description, items)
		{
			Regions = regions ?? new List<ExCodeRegion>();
			Storage = storage;
		}

		public ExCodeGroup(string name, ExCodeGroupStorage storage)
			: this(name, name, null, null, storage)
		{
		}

		public List<ExCodeRegion> Regions { get; }

		public ExCodeGroupStorage Storage { get; }

		public bool Editable => Storage == ExCodeGroupStorage.User;

		public bool IsVisible { get; set; } = true;

		public string ShortName => Name;

		public string LongName => string.IsNullOrWhiteSpace(Description) ? Name : Description;
	}
}
