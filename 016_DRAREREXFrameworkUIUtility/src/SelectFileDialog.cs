/*
 * Shows an open-file dialog with the given filter and returns the chosen path, or an empty string
 * when the user does not confirm.
 */
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.Utility
{
    public static class SelectFileDialog
    {
        public static string GetFileName(string filter)
        {
            var d = new OpenFileDialog()
            {
                Filter = filter,
                RestoreDirectory = true
            };

            return d.ShowDialog() != DialogResult.OK ? string.Empty : d.FileName;
        }
    }
}
