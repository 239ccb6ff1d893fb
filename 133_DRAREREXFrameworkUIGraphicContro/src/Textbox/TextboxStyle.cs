/*
 * Serializable set of textbox appearance settings: selection colour, background images for the
 * normal and focused states, and a maximum character count, all plain settable properties with no
 * validation.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Textbox;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.Textbox
{
    [Serializable]
    public class TextboxStyle : ITextboxStyle
    {
        public Color SelectionColor { get; set; }
        public ICompositeBackgroundImage NormalBackgroundImage { get; set; }
        public ICompositeBackgroundImage FocusedBackgroundImage { get; set; }
        public int MaxCharCount { get; set; }
    }
}
