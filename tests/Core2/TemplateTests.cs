/*
 * Checks that templates are listed from the configured template folder, sorted by name, and that
 * an XML file which is not a template is left out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RapidRedact;
using Xunit;

namespace Tests.Core2
{
	public class TemplateTests
	{
		[Fact]
		public void TemplatesAreListedFromTheTemplateFolderByName()
		{
			var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			// TemplateFolderPath is a shared setting, so its old value is kept here and restored
			// in finally.
			var oldFolder = Settings.TemplateFolderPath;
			Directory.CreateDirectory(folder);
			try
			{
				foreach (var name in new[] { "Zebra", "Apple" })
					File.WriteAllText(Path.Combine(folder, name + ".xml"), TemplateHelper.GetXml(new Template(Guid.NewGuid(), name, new List<TemplateRedaction>())));
				File.WriteAllText(Path.Combine(folder, "notes.xml"), "<notes/>");
				Settings.TemplateFolderPath = folder;

				Assert.Equal(new[] { "Apple", "Zebra" }, TemplateHelper.GetAll().ConvertAll(t => t.Name));
			}
			finally
			{
				Settings.TemplateFolderPath = oldFolder;
				Directory.Delete(folder, true);
			}
		}
	}
}
