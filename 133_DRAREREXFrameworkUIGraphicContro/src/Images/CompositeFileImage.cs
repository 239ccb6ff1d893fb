/*
 * Loads an image file into a one-cell composite image, optionally stretchable. A missing file or a
 * load error leaves Wrapper null, which the base class reports as empty, and load errors are
 * logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.Images
{
    public class CompositeFileImage : CompositeImage
    {
        public CompositeFileImage(string fileName, bool stretch = false)
        {
            if(File.Exists(fileName))
            {
                try
                {
                    Bitmap bitmap;
                    // Copying into a new Bitmap lets the using dispose the loaded Image, which
                    // releases the file lock that Image.FromFile holds.
                    using(var img = Image.FromFile(fileName))
                        bitmap = new Bitmap(img);

                    bitmap.Tag = fileName;

                    Wrapper = new CompositeImageWrapper(fileName);
                    Wrapper.Setup(fileName,
                        new List<IBitmapWrapper> { new Component.BitmapWrapper(fileName, bitmap, true) }, 1);

                    if(stretch)
                    {
                        Wrapper.SetStretch();
                    }
                    Wrapper.InitProperties();
                }
                catch(Exception ex)
                {
                    Log.Error(ex, "CreateWrapper");
                }
            }
        }

        protected override void OnDispose()
        {
            // Disposes the loaded bitmaps; the null checks cover a failed load.
            Wrapper?.Images?.ForEach(i => i.Dispose());
        }
    }
}
