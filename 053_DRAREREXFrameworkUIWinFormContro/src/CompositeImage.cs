/*
 * Paints a composite background. On each paint it gives the assigned CompositeBackgroundImage the
 * control's size. Then, for every ContentAlignment position that yields both a skin id and a
 * rectangle, it fetches that id's image from ResourceManager and draws it into the rectangle. With
 * no Image assigned, nothing is drawn.
 */
namespace DRAREREX.Framework.UI.WinFormControls
{
    using System;
    #region Usings
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    using DRAREREX.Framework.UI.GraphicControls;

    #endregion

    public class CompositeImage : ThemeableUserControl
    {
        #region Fields

        private IContainer components;

        #endregion

        #region Public Properties

        public CompositeBackgroundImage Image { get; set; }

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CompositeImage"/> class.
        /// </summary>
        public CompositeImage(string skinId)
            : base(skinId)
        {
            this.InitializeComponent();
        }
        #endregion

        #region Methods

        protected override void OnPaint(PaintEventArgs e)
        {
            if (this.Image == null)
                return;

            // The size is set before any rectangle is requested below, so every GetImageRect call
            // in this pass sees the control's current size.
            if (this.Image.Size != this.Size)
                this.Image.Size = this.Size;

            foreach (ContentAlignment contentAlignment in Enum.GetValues(typeof(ContentAlignment)))
            {
                string skinId;
                Rectangle rectangle;
                // Both lookups must succeed, so a position with a skin id but no rectangle, or the
                // reverse, is skipped.
                if (this.Image.GetImageAt(contentAlignment, out skinId) && this.Image.GetImageRect(contentAlignment, out rectangle))
                {
                    var image = ResourceManager.GetResource(skinId);

                    using (var attr = new ImageAttributes())
                    {
                        attr.SetWrapMode(WrapMode.Tile);
                        // The whole source image is scaled into the rectangle, and the tile wrap
                        // mode sets how pixels past the source edge are sampled while scaling.
                        e.Graphics.DrawImage(image, rectangle, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attr);
                    }
                }
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion
    }
}
