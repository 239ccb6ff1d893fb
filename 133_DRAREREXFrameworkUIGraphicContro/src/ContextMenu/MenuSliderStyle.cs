/*
 * Serializable skin values that MenuSlider reads when its skin is applied: button size, button and
 * indicator offsets, and the normal and hovered backgrounds.
 */
using System;
using System.Drawing;

namespace DRAREREX.Framework.UI.GraphicControls.ContextMenu
{
  [Serializable]
  public class MenuSliderStyle
  {
    public Size BackButtonSize { get; set; }

    public int BackButtonLeftOffset { get; set; }

    public int BackButtonTopOffset { get; set; }

    public int SubMenuIndicatorRightOffset { get; set; }

    public CompositeBackgroundImage NormalBackground { get; set; }

    public CompositeBackgroundImage HoveredBackground { get; set; }
  }
}
