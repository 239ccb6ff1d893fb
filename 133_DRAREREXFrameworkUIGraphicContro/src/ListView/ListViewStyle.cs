/*
 * Serializable bag of list view appearance and scrolling settings. The constructor sets scrolling
 * steps of 3 and 6, scroll button heights and a row height of 20, and opaque white row text. The
 * bitmaps, font, format flags and scrollbar settings keep their type defaults until assigned.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Utility.Theme;

namespace DRAREREX.Framework.UI.GraphicControls.ListView
{
  [Serializable]
  public class ListViewStyle
  {
    private const int SCROLLING_STEP = 3;
    private const int MOUSE_WHEEL_SCROLLING_STEP = 6;
    private const int SCROLLING_BUTTON_HEIGHT = 20;
    private const int ROW_HEIGHT = 20;

    public ListViewStyle()
    {
      ScrollingStep = SCROLLING_STEP;
      MouseWheelScrollingStep = MOUSE_WHEEL_SCROLLING_STEP;
      ScrollingDownButtonHeight = SCROLLING_BUTTON_HEIGHT;
      ScrollingUpButtonHeight = SCROLLING_BUTTON_HEIGHT;
      RowHeight = ROW_HEIGHT;
      // Alpha 255 makes the default text colour fully opaque white.
      RowTextColor = Color.FromArgb(255, 255, 255, 255);
    }

    /// <summary>
    /// False unless set, as the constructor does not assign it.
    /// </summary>
    public bool AllowScrollBarHide { get; set; }

    public Color RowTextColor { get; set; }

    public int ScrollingStep { get; set; }

    public int MouseWheelScrollingStep { get; set; }

    public int ScrollingUpButtonHeight { get; set; }

    public int ScrollingDownButtonHeight { get; set; }

    public int RowHeight { get; set; }

    public Bitmap RowBackgroundHoverImage { get; set; }

    public Bitmap RowBackgroundNormalImage { get; set; }

    public Bitmap RowBackgroundSelectedImage { get; set; }

    public ThemeFont RowFont { get; set; }

    public TextFormatFlags RowTextFormatFlags { get; set; }

    /// <summary>
    /// The scrollbar width, minimal slider height and large change are not set by the constructor,
    /// so each stays 0 until configured.
    /// </summary>
    public int ScrollBarWidth { get; set; }

    public int MinimalHeightOfScrollSlider { get; set; }

    public int ScrollBarLargeChange { get; set; }
  }
}
