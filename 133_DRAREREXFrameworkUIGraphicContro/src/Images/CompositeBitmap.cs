/*
 * Wraps one in-memory bitmap as a one-cell composite image: the constructor keys a new
 * CompositeImageWrapper, sets the bitmap as its only cell, optionally marks it stretchable, then
 * computes the cached sizes.
 */
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.Images
{
    public class CompositeBitmap : CompositeImage
    {
        public CompositeBitmap(string key, Bitmap image, bool stretch = false)
        {
            Wrapper = new CompositeImageWrapper(key);
            Wrapper.Setup(null,
                new List<IBitmapWrapper> { new Component.BitmapWrapper(key, image, true) }, 1);

            if (stretch)
            {
                Wrapper.SetStretch();
            }
            Wrapper.InitProperties();
        }

        /// <summary>
        /// Releases nothing; the wrapped bitmap is not disposed here.
        /// </summary>
        protected override void OnDispose()
        {
        }
    }
}
