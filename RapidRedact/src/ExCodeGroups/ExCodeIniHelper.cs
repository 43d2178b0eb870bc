/*
 * Saves an exemption code group to an .ini text file and reads it back. WriteToFile walks the menu
 * tree depth first, numbering the item keys in order and recording each item's depth. ReadFromFile
 * rebuilds the tree from those depths by keeping a list of open sub-menus, so the order of the
 * [Items] lines decides the shape, not the numbers in their keys. Escape and Unescape keep tabs
 * and line breaks inside names from splitting the tab-separated fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace RapidRedact.ExCodeGroups
{
	/// <summary>
	/// Writes an exemption code group to an .ini file and reads it back. The [Group] section holds
	/// Name, Description, Regions (comma-separated) and Visible (1/0); the [Items] section lists the
	/// menu tree in order, one item per key: depth, C (code) or M (menu), name and description,
	/// separated by tabs. Backslashes, tabs and line breaks in text are written as \\, \t and \n.
	/// </summary>
	public static class ExCodeIniHelper
	{
		public static void WriteToFile(ExCodeGroup group, string path)
		{
			var regions = new List<string>();
			foreach (var region in group.Regions)
				regions.Add(region.Code);

			var ini = new StringBuilder();
			ini.AppendLine("[Group]");
			ini.AppendLine("Name=" + Escape(group.Name));
			ini.AppendLine("Description=" + Escape(group.Description));
			ini.AppendLine("Regions=" + string.Join(",", regions));
			ini.AppendLine("Visible=" + (group.IsVisible ? "1" : "0"));
			ini.AppendLine();
			ini.AppendLine("[Items]");
			var count = 0;
			// count is shared by reference through the recursion, so keys keep rising across
			// nesting levels. For example, a code followed by a menu holding two codes gives keys
			// 1 to 4, at depths 0, 0, 1 and 1.
			AppendItems(ini, group, 0, ref count);
			File.WriteAllText(path, ini.ToString(), Encoding.UTF8);
		}

		private static void AppendItems(StringBuilder ini, ExCodeMenu menu, int depth, ref int count)
		{
			foreach (var item in menu.Items)
			{
				ini.AppendLine($"{++count}={depth}\t{(item.IsMenu ? "M" : "C")}\t{Escape(item.Name)}\t{Escape(item.Description)}");
				if (item.IsMenu)
					AppendItems(ini, (ExCodeMenu)item, depth + 1, ref count);
			}
		}

		public static ExCodeGroup ReadFromFile(string path, ExCodeGroupStorage storage)
		{
			var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			var items = new List<IExCodeGroupItem>();
			// menus[d] is the sub-menu that takes items of depth d + 1.
			var menus = new List<ExCodeSubmenu>();
			string section = null;
			foreach (var rawLine in File.ReadAllLines(path, Encoding.UTF8))
			{
				var line = rawLine.Trim();
				if (line.Length == 0 || line.StartsWith(";"))
					continue;
				if (line.StartsWith("[") && line.EndsWith("]"))
				{
					section = line.Substring(1, line.Length - 2).Trim();
					continue;
				}

				var equals = line.IndexOf('=');
				if (equals < 0)
					throw new FormatException($"Invalid line in exemption code group file: {line}");
				var key = line.Substring(0, equals).Trim();
				// The value is cut from the untrimmed line, so trailing blanks in the last item
				// field are kept. Group values are trimmed below.
				var value = rawLine.Substring(rawLine.IndexOf('=') + 1);
				if (string.Equals(section, "Group", StringComparison.OrdinalIgnoreCase))
				{
					values[key] = Unescape(value.Trim());
				}
				else if (string.Equals(section, "Items", StringComparison.OrdinalIgnoreCase))
				{
					var fields = value.Split('\t');
					// A depth may be at most one deeper than the deepest open sub-menu. With two
					// sub-menus open, depths 0 to 2 are accepted and 3 is rejected.
					if (fields.Length < 3 || !int.TryParse(fields[0], out var depth) || depth < 0 || depth > menus.Count)
						throw new FormatException($"Invalid exemption code group item: {line}");

					var name = Unescape(fields[2]);
					var description = fields.Length > 3 ? Unescape(fields[3]) : "";
					var submenu = fields[1] == "M" ? new ExCodeSubmenu(name, description) : null;
					IExCodeGroupItem item = submenu ?? (IExCodeGroupItem)new ExCodeLeaf(new ExemptionCode(name, description));
					if (depth == 0)
						items.Add(item);
					else
						menus[depth - 1].Add(item);

					// Closes every sub-menu at this depth or deeper, then opens the new one if
					// there is one. So an item at depth 1 that follows a depth-2 item goes back
					// into the first-level sub-menu.
					menus.RemoveRange(depth, menus.Count - depth);
					if (submenu != null)
						menus.Add(submenu);
				}
			}

			// A missing or empty Name makes the whole file invalid, even when items were read.
			if (!values.TryGetValue("Name", out var groupName) || groupName.Length == 0)
				throw new FormatException($"The exemption code group file has no name: {path}");

			var regions = new List<ExCodeRegion>();
			if (values.TryGetValue("Regions", out var regionCodes))
			{
				foreach (var code in regionCodes.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
					regions.Add(new ExCodeRegion(code.Trim()));
			}

			values.TryGetValue("Description", out var groupDescription);
			// The description falls back to the name. The group stays visible unless Visible is
			// exactly "0".
			return new ExCodeGroup(groupName, groupDescription ?? groupName, items, regions, storage)
			{
				IsVisible = !values.TryGetValue("Visible", out var visible) || visible != "0"
			};
		}

		private static string Escape(string text)
		{
			// Backslashes are doubled first, so the backslashes added by the later replacements
			// are not doubled again. \r\n is replaced before \n, so it becomes one \n, not two.
			return (text ?? "").Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r\n", "\\n").Replace("\n", "\\n");
		}

		private static string Unescape(string text)
		{
			var result = new StringBuilder(text.Length);
			for (var i = 0; i < text.Length; i++)
			{
				// A lone backslash at the end is kept as it is, so reading never goes past the end
				// of the text.
				if (text[i] != '\\' || i == text.Length - 1)
				{
					result.Append(text[i]);
					continue;
				}

				var next = text[++i];
				// \n becomes Environment.NewLine. Any other escaped character, including a second
				// backslash, stands for itself.
				result.Append(next == 'n' ? Environment.NewLine : next == 't' ? "\t" : next.ToString());
			}
			return result.ToString();
		}
	}
}
