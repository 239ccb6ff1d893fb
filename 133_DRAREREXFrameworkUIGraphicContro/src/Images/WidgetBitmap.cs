/*
 * Wraps a single bitmap as a one-state widget image built from one CompositeBitmap; the
 * wrapper-based constructor reuses the wrapper's name as key, while the raw-bitmap one uses a new
 * GUID string so each such image gets a distinct key. Disposal releases nothing.
 */
using DRAREREX.Framework.UI.Contracts;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Drawing;
using System;

namespace DRAREREX.Framework.UI.GraphicControls.Images
{
    public class WidgetBitmap : WidgetImage
    {
        public WidgetBitmap(IBitmapWrapper image, bool stretch = false)
            : this(image.Name, image.Bitmap, stretch)
        {
        }

        public WidgetBitmap(Bitmap image, bool stretch = false)
            : this(Guid.NewGuid().ToString(), image, stretch)
        {
        }

        private WidgetBitmap(string key, Bitmap image, bool stretch = false)
        {
            var compositeImages = new List<CompositeImage>
            {
                new CompositeBitmap(key, image, stretch)
            };

            Wrapper = new WidgetImageWrapper(key, compositeImages);
        }

        protected override void OnDispose()
        {
        }
    }
}
