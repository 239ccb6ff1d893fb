/*
 * Supplies read-only layout and appearance values for the configuration dialog. These cover
 * minimum and initial panel widths, default padding and margins, button sizes, and tree item
 * height. The tree's icons are each given by a size and colors.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
    using System.Drawing;
    using System.Windows.Forms;

    public interface IConfigurationDialogStyle
    {
        #region Generic panel

        int LeftPanelMinWidth { get; }
        int MainPanelMinWidth { get; }

        Padding DefaultPaddingForDialogControls { get; }

        int LeftPanelInitialWidth { get; }

        #endregion

        #region Button panel

        Size TopLeftButtonSize { get; }

        Size DefaultSizeForButtons { get; }

        Padding DefaultMarginForButtons { get; }

        #endregion Button panel

        #region Tree

        Size TreeIconSize { get; }

        Color TreeIconColor { get; }

        int TreeItemHeight { get; }
        /// <summary>
        /// IndicatorIconName and ButtonResetIconName give icons by name, and each is paired with a
        /// size and colors declared beside it.
        /// </summary>
        string IndicatorIconName { get; }


        Size IndicatorIconSize { get; }
        
        Color IndicatorStartedColor { get; }
        
        Color IndicatorStoppedColor { get; }
        
        Color IndicatorBorderColor { get; }

        Size StateIconSize { get; }


        string ButtonResetIconName { get; }

        Size ButtonResetIconSize { get; }

        Color ButtonResetIconColor { get; }

        Color PropertyStatusIconColor { get; }


        Size PropertyStatusIconSize { get; }

        #endregion Tree
    }
}
