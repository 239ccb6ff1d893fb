/*
 * A plain serializable property bag with the sizes, colors, flat style and fonts that
 * DemoModeNoticeForm reads in its constructor; it holds no logic of its own.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Utility.Theme;

namespace DRAREREX.Framework.UI.WinFormControls
{
    [Serializable]
    public class DemoModeNoticeFormStyle : IDemoModeNoticeFormStyle
    {
        public Size OkButtonSize { get; set; }

        public Color ButtonBackColor { get; set; }

        public Color ButtonForeColor { get; set; }

        public FlatStyle ButtonFlatStyle { get; set; }

        public Color TableBackColor { get; set; }

        public Color ForeColor { get; set; }

        public ThemeFont FormFont { get; set; }

        public ThemeFont ButtonFont { get; set; }

        public ThemeFont LabelFont { get; set; }
    }
}
