/*
 * Checks the given radio button, then calls PerformClick so its Click handlers run as well; null
 * is ignored.
 */
namespace DRAREREX.Application.Common
{
    using global::System.Windows.Forms;

    public static class RadioButtonHelper
    {
        public static void Select(RadioButton rb)
        {
            if (rb == null)
            {
                return;
            }

            rb.Checked = true;

            rb.PerformClick();
        }
    }
}
