/*
 * Shows one of four named skin images depending on mouse and enabled state, painted over the
 * parent's background so that transparent parts of the image show what lies behind. Each state
 * event stores an image name in _currentImage and invalidates; OnPaint then looks that name up
 * through ResourceManager and draws it at ImageOffset. Applying the skin also sizes the control
 * and sets its window region from the normal image.
 */
using System.Drawing;
using System.Windows.Forms;

using DRAREREX.Framework.Utility;


namespace DRAREREX.Framework.UI.WinFormControls.Button
{
    public class SimpleImageButton : ThemeableUserControl
    {
        private string _currentImage;

        public string HoveredImage { get; set; }

        public string PressedImage { get; set; }

        public string NormalImage { get; set; }

        public string DisabledImage { get; set; }

        public Point ImageOffset { get; set; }

        public SimpleImageButton(string skinId)
            : base(skinId)
        {
        }

        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();
            // The image properties need to be set before the skin is applied; if NormalImage is
            // empty at that point, the size and region are left as they were.
            setCurrentImage(NormalImage);

            if (!string.IsNullOrEmpty(NormalImage))
            {
                Size = ResourceManager.GetResourceSize(NormalImage);
                Region region;
                Bitmap bitmap = ResourceManager.GetResource(NormalImage, out region);
                BitmapRegionHelper.SetControlRegion(this, bitmap, region);
            }
        }

        protected override void OnEnabledChanged(System.EventArgs e)
        {
            setCurrentImage(Enabled ? NormalImage : DisabledImage);
            base.OnEnabledChanged(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            setCurrentImage(PressedImage);
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Releasing the button returns to the normal image, not the hovered one, even while
            // the pointer is still over it.
            setCurrentImage(NormalImage);
            base.OnMouseUp(e);
        }

        protected override void OnMouseEnter(System.EventArgs e)
        {
            setCurrentImage(HoveredImage);
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            setCurrentImage(NormalImage);
            base.OnMouseLeave(e);
        }

        private void setCurrentImage(string newImage)
        {
            _currentImage = newImage;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            paintParentBackground(e);
            if (!string.IsNullOrEmpty(_currentImage))
            {
                Bitmap image = ResourceManager.GetResource(_currentImage);
                e.Graphics.DrawImage(image, ImageOffset.X, ImageOffset.Y, image.Width, image.Height);
            }
        }

        private void paintParentBackground(PaintEventArgs e)
        {
            if (Parent != null)
            {
                Rectangle rect = new Rectangle(Left, Top, Width, Height);
                // Shifting the origin by -Left, -Top lets the parent paint in its own coordinates
                // while its pixels for this area land at this control's 0,0. For example, for a
                // button at (30, 12), the parent's point (30, 12) is drawn at (0, 0).
                e.Graphics.TranslateTransform(-rect.X, -rect.Y);

                try
                {
                    using (PaintEventArgs parentPaintArgs = new PaintEventArgs(e.Graphics, rect))
                    {
                        parentPaintArgs.Graphics.SetClip(rect);
                        InvokePaintBackground(Parent, parentPaintArgs);
                        InvokePaint(Parent, parentPaintArgs);
                    }
                }
                finally
                {
                    // The shift is undone in finally, so the image drawn afterwards at ImageOffset
                    // uses the control's own coordinates even if the parent's painting throws.
                    e.Graphics.TranslateTransform(rect.X, rect.Y);
                }
            }
            else
            {
                // Without a parent there is nothing to show through, so the system control colour
                // fills the background.
                e.Graphics.FillRectangle(SystemBrushes.Control, ClientRectangle);
            }
        }
    }
}
