/*
 * Rule view bound to a MacroDataSource that keeps its Status in step with GetStatus and builds its
 * own add and remove buttons. Status is recomputed when a data source is assigned and every time
 * the modified flag is set, so both reloads and edits refresh it.
 */
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
  public class MacroRuleView : RuleView
  {
    protected MacroDataSource Source => DataSourceObject as MacroDataSource;

    public override object DataSource
    {
      set
      {
        // The base setter runs first so that Source, read from DataSourceObject, reflects the new
        // value; status is left alone when the value is not a MacroDataSource.
        base.DataSource = value;
        if (Source != null)
        {
          updateStatus ();
        }
      }
    }

    public override bool IsModified
    {
      set
      {
        base.IsModified = value;
        // Unlike the DataSource setter, this refreshes status with no null check.
        updateStatus ();
      }
    }

    private void updateStatus () => Status = GetStatus ();

    protected override Button CreateAddButton ()
    {
      AddPropertyButton = new Button ("Rules.ParamBack", false, true, false, true);
      AddPropertyButton.SetIcon ("Rules.AddItemMidi", null);
      AddPropertyButton.FixedSize = new Size (0, AddPropertyButton.MinimumSize.Height + 7);
      AddPropertyButton.Padding = new Padding (0, 0, 0, 3);
      return AddPropertyButton;
    }

    protected override Button CreateRemoveButton ()
    {
      RemoveButton = new Button ("Rules.RemoveItem2");
      return RemoveButton;
    }

    protected override int PropertiesRightMargin => 14;
  }
}
