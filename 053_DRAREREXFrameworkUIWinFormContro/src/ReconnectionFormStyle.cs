/*
 * Serializable set of colors, button flat style and theme fonts that implements
 * IReconnectionFormStyle. It only stores values, with no defaults or checks, so any color left
 * unset stays the default Color.
 */
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Utility.Theme;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls
{
    [Serializable]
    public class ReconnectionFormStyle : IReconnectionFormStyle
    {
        public Color ButtonBackColor { get; set; }
        public Color ButtonForeColor { get; set; }
        public FlatStyle ButtonFlatStyle { get; set; }
        public Color ForeColor { get; set; }
        public Color ToolsHeaderTextColor { get; set; }
        public ThemeFont MainFont { get; set; }
        public ThemeFont TitleFont { get; set; }
        public ThemeFont ProgressFont { get; set; }
    }
}
