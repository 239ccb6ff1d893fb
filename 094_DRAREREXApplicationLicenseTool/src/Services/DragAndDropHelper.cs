/*
 * Provides extension helpers for dragging one existing file out of a control and for reading the
 * first dropped path from a drop event.
 */
using System.IO;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.Application.LicenseTool.Services
{
    internal static class DragAndDropHelper
    {
        public static void DoDragAndDrop(this Control ctrl, string pathToFile)
        {
            if (File.Exists(pathToFile))
            {
                // The same one-element array is offered as both FileDrop and StringFormat data, so
                // targets accepting either format get the path; only a copy effect is allowed.
                var path  = new[] { pathToFile };
                var dataObject = new DataObject(DataFormats.FileDrop, path);
                dataObject.SetData(DataFormats.StringFormat, path);
                ctrl.DoDragDrop(dataObject, DragDropEffects.Copy);
            }
            else
            {
                Log.Info("[DragAndDropHelper] : DoDragAndDrop - empty path passed to the drag and drop method");
            }
        }

        public static string GetDraggedPath(DragEventArgs e)
        {
            var path = string.Empty;
            var filePathes = (System.Array)e.Data.GetData(DataFormats.FileDrop);
            if (filePathes != null)
            {
                // Only the first dropped path is used, and a drop without FileDrop data yields an
                // empty string.
                path = filePathes.GetValue(0).ToString();
            }

            return path;
        }
    }
}
