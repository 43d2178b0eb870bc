using System.Collections.Generic;

namespace RapidRedact.ExCodeGroups
{
	/// <summary>
	/// A menu of exemption codes and sub-menus; the group itself is the top menu.
	/// </summary>
	public abstract class ExCodeMenu : IExCodeGroupItem
	{
		protected readonly List<IExCodeGroupItem> _items;

		protected ExCodeMenu(string name, string description, List<IExCodeGroupItem> items)
		{
			Name = name;
			Description = description;
			_items = items ?? new List<IExCodeGroupItem>();
		}

		public string Name { get; }

		public string Description { get; }

		public bool IsMenu => true;

		public IEnumerable<IExCodeGroupItem> Items => _items;
	}

	public class ExCodeSubmenu : ExCodeMenu
	{
		public ExCodeSubmenu(string name, string description)
			: base(name, description, null)
		{
		}

		public void Add(IExCodeGroupItem item)
		{
			_items.Add(item);
		}

		public void ClearItems()
		{
			_items.Clear();
		}
	}

	/// <summary>
	/// A region (country or jurisdiction code, e.g. "AU") whose legislation a group's codes come from.
	/// </summary>
	public class ExCodeRegion
	{
		public ExCodeRegion(string code)
		{
			Code = code;
		}

		public string Code { get; }
	}
}
