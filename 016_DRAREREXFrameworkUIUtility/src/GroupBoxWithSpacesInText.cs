/*
 * GroupBox whose caption text is padded with one space on each side, with user painting and
 * optimized double buffering switched on.
 */
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.Utility
{
    public class GroupBoxWithSpacesInText : GroupBox
    {
        public GroupBoxWithSpacesInText()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        }

        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // Null or empty text is kept as it is; any other text is trimmed first, so "
                // Title " becomes " Title ".
                base.Text = string.IsNullOrEmpty(value) ? value : " " + value.Trim() + " ";
            }
        }
    }
}
