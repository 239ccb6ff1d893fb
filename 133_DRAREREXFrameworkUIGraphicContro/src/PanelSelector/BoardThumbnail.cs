/*
 * Represents one board type as a thumbnail that records the type it stands for and accepts drops.
 * Each time a skin is applied, it takes its normal image from the resource named by the button
 * style's normal background image. Its preferred width is sized to fit its text.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PanelSelector;
using DRAREREX.Framework.UI.GraphicControls.Thumbnail;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;

namespace DRAREREX.Framework.UI.GraphicControls.PanelSelector
{
    public class BoardThumbnail : Thumbnail.Thumbnail, IBoardThumbnail
    {
        public BoardThumbnail(string skinId, IUIControlsFactory factory, BoardType boardType, string title, IImageButtonRenderer renderer)
            : base(skinId, factory, title, renderer, "{6E7B952B-6ACE-46AF-BC99-7BA6C2556D4F}")
        {
            BoardType = boardType;

            AllowDrop = true;           
        }

        public BoardType BoardType { get; private set; }

        protected override void OnSkinApplied()
        {
            setBackgroundImages();
            base.OnSkinApplied();
        }

        protected override Size GetPreferredSize(Size proposedSize)
        {
            Size baseSize = base.GetPreferredSize(proposedSize);
            // Width is the text width plus the text margin plus twice the padding's horizontal
            // size, e.g. 80 + 10 + 2×4 = 98, at the base height; this is combined with the base
            // size through IntersectSizes, then the size constraints apply.
            Size textSize = LayoutUtils.IntersectSizes(new Size(TextLabel.TextSize.Width + SimpleButtonStyle.TextMargin.Size.Width + Padding.Size.Width * 2, baseSize.Height), baseSize);
            return ApplySizeConstraints(textSize);
        }

        private void setBackgroundImages()
        {
            ImageButtonStyle.NormalImage = ResourceManager.GetResource(SimpleButtonStyle.NormalBackgroundImage);
        }
    }
}
