/*
 * Dialog listing the name and version of each assembly loaded in the current application domain.
 * It skips assemblies loaded from the global assembly cache, except the imaging engine's.
 */
using OCL_Trapeze;
using OCL_UI;
using System;
using System.Windows.Forms;

namespace RapidRedact
{
  /// <summary>
  /// Lists the versions of the modules loaded in the program, the imaging engine among them.
  /// </summary>
  public class VersionInfoForm : OdlForm
  {
    private readonly ListView versionsListView;

    public VersionInfoForm(Trapeze trapeze)
    {
      versionsListView = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HeaderStyle = ColumnHeaderStyle.Nonclickable };
      versionsListView.Columns.Add("Module", 220);
      versionsListView.Columns.Add("Version", 120);
      var closeButton = new OdlButton { Text = "Close", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
      Controls.Add(versionsListView);
      Controls.Add(closeButton);
      CancelButton = closeButton;
      ClientSize = new System.Drawing.Size(360, 300);
      MaximizeBox = false;
      MinimizeBox = false;
      ShowIcon = false;
      ShowInTaskbar = false;
      StartPosition = FormStartPosition.CenterParent;
      Text = "Version Information";

      // The engine is identified as the assembly that defines the Trapeze object's type.
      var engine = trapeze.GetType().Assembly;
      foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
      {
        var name = assembly.GetName();
        // Assemblies from the global assembly cache are left out, but the engine's assembly stays
        // even when it was loaded from there.
        if (assembly != engine && assembly.GlobalAssemblyCache)
          continue;
        versionsListView.Items.Add(new ListViewItem(new[] { name.Name, name.Version.ToString() }));
      }
      // Rows sort by module name, which is the item's first column.
      versionsListView.Sorting = SortOrder.Ascending;
      CustomisationHelper.Customise(this);
    }
  }
}
