/*
 * Lists validation summary panel message kinds; Warning, the first, is the enum's default value.
 */
using System.Windows.Forms;
using DRAREREX.Framework.UI.Utility.Theme;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
    public enum ValidationSummaryPanelMessageType
    {
        Warning,
        Error,
        Info
    }
}
