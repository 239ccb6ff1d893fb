/*
 * Holds the one value every grid control style shares, the header text font.
 */
using DRAREREX.Framework.UI.Utility.Theme;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog
{
    public interface IGridControlStyle
    {
        ThemeFont HeaderTextFont { get; }
    }
}
