/*
 * Shows a preview page: a widget whose background is either an image read from a file or plain
 * white. An ExportPreviewPrimitiveEditor child lies on top of it and follows the panel's size.
 */
using System;

using System.Drawing;

using DRAREREX.Framework.UI.Contracts.GraphicControls.Images;
using DRAREREX.Framework.UI.GraphicControls.Images;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog
{
    public class ExportPreviewPanel : UniversalWidget
    {
        public readonly ExportPreviewPrimitiveEditor ExportPreviewPrimitiveEditor;

        // Written from its callers: the page's editor of the three areas over a white page, kept at the panel's size.
        public ExportPreviewPanel()
        {
            ExportPreviewPrimitiveEditor = new ExportPreviewPrimitiveEditor();
            Controls.Add(ExportPreviewPrimitiveEditor);
            SizeChanged += this_SizeChanged;
            // Starts with the white background, so a new panel shows a blank page.
            LoadImage(null);
        }

        /// <summary>
        /// A null or empty path, or any failure while reading the file, falls back to a white
        /// background.
        /// </summary>
        public void LoadImage(string file)
        {
            if (file.IsNullOrEmpty())
            {
                this.BackgroundImage = new WidgetColorImage(Color.White);
            }
            else
            {
                try
                {
                    using (var image = Image.FromFile(file))
                    {
                        // The image is copied into a new Bitmap and the original is disposed, so
                        // the file is not held open after loading.
                        var newBitmap = new Bitmap(image);
                        this.BackgroundImage = (new WidgetBitmap(newBitmap, true));
                    }
                }
                catch
                {
                    this.BackgroundImage = new WidgetColorImage(Color.White);
                }
            }
            
            // Requests a new layout so that the changed background is shown.
            this.InvalidateLayout();
        }

        private void this_SizeChanged(object o, EventArgs e)
        {
            this.ExportPreviewPrimitiveEditor.Size= this.Size;
        }
    }
}
