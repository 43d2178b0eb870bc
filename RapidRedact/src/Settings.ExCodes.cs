using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RapidRedact.ExCodeGroups;

namespace RapidRedact
{
	public static partial class Settings
	{
		private static string UserExCodeGroupsFolder => Path.Combine(AppDataFolder, "Exemption Code Groups");
		private static string MachineExCodeGroupsFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "RapidRedact", "Exemption Code Groups");

		/// <summary>
		/// The user's groups are .ini files in the user's folder, the groups shared on the machine
		/// are in the common folder; which shared groups the user hides is kept with the settings.
		/// </summary>
		public static List<ExCodeGroup> ExemptionCodeGroups
		{
			get
			{
				var hidden = GetString("HiddenExCodeGroups", "").Split('\n');
				var groups = ReadExCodeGroups(MachineExCodeGroupsFolder, ExCodeGroupStorage.Machine);
				groups.ForEach(group => group.IsVisible = !hidden.Contains(group.Name));
				groups.AddRange(ReadExCodeGroups(UserExCodeGroupsFolder, ExCodeGroupStorage.User));
				return groups;
			}
			set
			{
				Directory.CreateDirectory(UserExCodeGroupsFolder);
				foreach (var file in Directory.GetFiles(UserExCodeGroupsFolder, "*.ini"))
				{
					File.Delete(file);
				}
				var userGroups = value.Where(group => group.Editable).ToList();
				for (var i = 0; i < userGroups.Count; i++)
				{
					ExCodeIniHelper.WriteToFile(userGroups[i], Path.Combine(UserExCodeGroupsFolder, string.Format("{0:D3}.ini", i)));
				}
				Set("HiddenExCodeGroups", string.Join("\n", value.Where(group => !group.Editable && !group.IsVisible).Select(group => group.Name)));
			}
		}

		/// <summary>
		/// One code a line: the code, a tab, its description.
		/// </summary>
		public static IEnumerable<ExemptionCode> FixedExCodes
		{
			get => GetString(nameof(FixedExCodes), "").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries)
				.Select(line => line.Split('\t')).Select(parts => new ExemptionCode(parts[0], parts.Length > 1 ? parts[1] : "")).ToList();
			set => Set(nameof(FixedExCodes), string.Join("\n", value.Select(code => code.Code + "\t" + code.Description)));
		}

		private static List<ExCodeGroup> ReadExCodeGroups(string folder, ExCodeGroupStorage storage)
		{
			return Directory.Exists(folder)
				? Directory.GetFiles(folder, "*.ini").OrderBy(file => file).Select(file => ExCodeIniHelper.ReadFromFile(file, storage)).ToList()
				: new List<ExCodeGroup>();
		}
	}
}
