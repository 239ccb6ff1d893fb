/*
 * Serializable spacing settings for the preset toolbar. ToolbarPadding defaults to 8 px left and 4
 * px top, and the small and big button margins default to 4 and 8.
 */
using System;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.GraphicControls.TelemetryPanel;

[Serializable]
public sealed class TelemetryPresetToolbarStyle
{
    public Padding ToolbarPadding
    {
        get => _toolbarPadding;
        set => _toolbarPadding = value;
    }

    public int SmallMarginBetweenButtons
    {
        get => _smallMarginBetweenButtons;
        set => _smallMarginBetweenButtons = value;
    }

    public int BigMarginBetweenButtons
    {
        get => _bigMarginBetweenButtons;
        set => _bigMarginBetweenButtons = value;
    }

    /// <summary>
    /// Padding's arguments are left, top, right and bottom.
    /// </summary>
    private Padding _toolbarPadding = new Padding(8, 4, 0, 0);

    private int _smallMarginBetweenButtons = 4;

    private int _bigMarginBetweenButtons = 8;
}
