/*
 * Turns the base button into a checkable control with an icon and a label. The constructor sets
 * alignment, font and icon, and it sets a minimum size of at least 15 pixels each way. It also
 * caps the maximum height at that minimum, so a single-line box keeps one row. In multiline mode,
 * auto-sizing and each layout validation pin the minimum and maximum height to the preferred
 * height, so the box grows with the wrapped text.
 */
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Utility;
using System.Drawing;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    /// <summary>
    /// Implements a set of pre-made controls to be used or inherited by custom widgets and pages.
    /// This class represents a check box that can be used on a frame.
    /// </summary>
    public class CheckBox : Button
    {
        public CheckBox(string icon = "Button.CheckBox", FontParams font = null, bool isMultiline = false)
            : base("", false, false, isMultiline, true)
        {
            // Multiline boxes use top-left alignment, and the same alignment is passed to both the
            // text and the icon.
            var alignment = isMultiline ? Alignment.LEFT_TOP : Alignment.LEFT;

            SetText("", 0, alignment, font ?? Styles.Fonts.LABEL_TEXT);
            SetIcon(icon, alignment);

            // Pads a small icon up to 15 pixels: a 12x20 icon gives a 15x20 minimum.
            MinimumSize = new Size(global::System.Math.Max(IconImage.MinSize.Width, 15),
                global::System.Math.Max(IconImage.MinSize.Height, 15));
            // Keeps the existing maximum width but locks the height to the minimum; multiline mode
            // later overrides both heights.
            MaximumSize = new Size(MaximumSize.Width, MinimumSize.Height);

            IsCheckable = true;
        }

        public override void ValidateLayout()
        {
            base.ValidateLayout();
            updateMultilineHeight();
        }

        protected override void ProcessAutoSize()
        {
            if (!IsMultiline)
            {
                base.ProcessAutoSize();
                return;
            }

            applyMultilineHeight(GetPreferredSize(Size.Empty).Height);
        }

        private void updateMultilineHeight()
        {
            // There is nothing to re-measure without multiline text and a positive width.
            if (!IsMultiline || string.IsNullOrEmpty(Text) || Width <= 0)
                return;

            var height = GetPreferredSize(Size.Empty).Height;
            // Returning when both bounds already match keeps InvalidateLayout from being requested
            // on every validation pass.
            if (MinimumSize.Height == height && MaximumSize.Height == height)
                return;

            applyMultilineHeight(height);
            InvalidateLayout();
        }

        private void applyMultilineHeight(int height)
        {
            // Equal minimum and maximum heights fix the height while leaving both widths
            // untouched.
            MinimumSize = new Size(MinimumSize.Width, height);
            MaximumSize = new Size(MaximumSize.Width, height);
        }
    }
}
