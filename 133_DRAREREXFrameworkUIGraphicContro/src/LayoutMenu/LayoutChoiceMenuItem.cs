/*
 * Wraps a layout control as a drop-down menu item, so choosing any layout in that control counts
 * as clicking this item, and it enables the control once built.
 */
using DRAREREX.Framework.UI.GraphicControls.DropDownMenu;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.LayoutMenu;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Contracts.Factories;

namespace DRAREREX.Framework.UI.GraphicControls.LayoutMenu
{
  public class LayoutChoiceMenuItem: DropDownMenuItem
  {
    #region Constructor and destructor
    public LayoutChoiceMenuItem(string skinId, ILayoutControl layoutControl, IGraphicControlsFactory factory, IGraphicControlRenderer renderer) 
      : base(skinId, layoutControl, factory, renderer)
    {
      // The chosen layout's Guid is discarded here; listeners on this item learn only that some
      // layout was picked.
      layoutControl.LayoutSelected += (o, i) => { OnClick(); };
      layoutControl.IsEnabled = true;
    } 
    #endregion
  }
}
