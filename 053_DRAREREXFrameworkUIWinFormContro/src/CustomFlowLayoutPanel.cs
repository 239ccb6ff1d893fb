using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.WinFormControls
{
    /// <summary>
    /// A flow layout panel drawn without flicker over a composite background image from the skin, painted as
    /// CompositeImage paints one (053 ArchiveVolumesScrollPanel, BaseRuleView).
    /// </summary>
    public class CustomFlowLayoutPanel : FlowLayoutPanel
    {
        public CustomFlowLayoutPanel()
        {
            DoubleBuffered = true;
        }

        public CompositeBackgroundImage CompositeBackgroundImage { get; set; }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            if (CompositeBackgroundImage == null)
                return;

            if (CompositeBackgroundImage.Size != Size)
                CompositeBackgroundImage.Size = Size;

            var resourceManager = ServiceLocator.GetInstance<IResourceManager>();
            foreach (ContentAlignment alignment in Enum.GetValues(typeof(ContentAlignment)))
            {
                if (CompositeBackgroundImage.GetImageAt(alignment, out string skinId) && CompositeBackgroundImage.GetImageRect(alignment, out Rectangle rectangle))
                {
                    var image = resourceManager.GetResource(skinId);
                    using (var attributes = new ImageAttributes())
                    {
                        attributes.SetWrapMode(WrapMode.Tile);
                        e.Graphics.DrawImage(image, rectangle, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
                    }
                }
            }
        }
    }
}
