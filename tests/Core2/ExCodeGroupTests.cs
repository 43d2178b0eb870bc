/*
 * Writes an exemption code group with a nested menu tree to an INI file and reads it back,
 * comparing both trees through one flat string. One description holds a tab, a newline and a
 * backslash, which must survive the round trip.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RapidRedact;
using RapidRedact.ExCodeGroups;
using Xunit;

namespace Tests.Core2
{
	public class ExCodeGroupTests
	{
		[Fact]
		public void GroupWrittenToIniReadsBackWithItsMenuTree()
		{
			var submenu = new ExCodeSubmenu("Schedule 1", "Schedule 1 codes");
			var inner = new ExCodeSubmenu("Part A", "Part A");
			inner.Add(new ExCodeLeaf(new ExemptionCode("s1(a)", "Cabinet\tdocuments\nand notes \\ drafts")));
			submenu.Add(inner);
			submenu.Add(new ExCodeLeaf(new ExemptionCode("s2", "")));
			var items = new List<IExCodeGroupItem> { new ExCodeLeaf(new ExemptionCode("s22", "Personal information")), submenu, new ExCodeLeaf(new ExemptionCode("s33", "Security")) };
			var group = new ExCodeGroup("FOI", "Freedom of Information Act", items, new List<ExCodeRegion> { new ExCodeRegion("AU"), new ExCodeRegion("NZ") }, ExCodeGroupStorage.User) { IsVisible = false };
			var path = Path.GetTempFileName();
			try
			{
				ExCodeIniHelper.WriteToFile(group, path);
				var read = ExCodeIniHelper.ReadFromFile(path, ExCodeGroupStorage.Machine);

				Assert.Equal(Describe(group), Describe(read));
				Assert.Equal("Freedom of Information Act", read.LongName);
				Assert.Equal(new[] { "AU", "NZ" }, read.Regions.Select(r => r.Code));
				Assert.False(read.IsVisible);
				// Although the group was written with User storage, it is read back as Machine
				// storage, and such a group is expected not to be Editable.
				Assert.False(read.Editable);
			}
			finally
			{
				File.Delete(path);
			}
		}

		/// <summary>
		/// Submenus are written recursively as [name|description:children] and leaves as
		/// name|description. CRLF is turned into LF so a newline that comes back as CRLF still
		/// compares equal.
		/// </summary>
		private static string Describe(ExCodeMenu menu) =>
			string.Join(",", menu.Items.Select(item => item.IsMenu ? $"[{item.Name}|{item.Description}:{Describe((ExCodeMenu)item)}]" : $"{item.Name}|{item.Description.Replace("\r\n", "\n")}"));
	}
}
