/*
 * Shows a larger host status button with three rows, each a caption label (CPU, Net, HDD) next to
 * the percent label inherited from the host button. Caption colours follow each characteristic's
 * severity through the host status button style. UpdateViews shows or hides the captions with the
 * host's alive or loading state and refreshes their text and colour. Each caption re-runs that
 * update after its own skin is applied.
 */
using System;
using System.Drawing;

using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.DeviceInfo
{
    /// <summary>
    /// Represents widget for displaying host statuses in bigger size than simple host status button
    /// </summary>
    public class BigHostStatusButton : HostStatusButton
    {
        private readonly ILabel _topSectionLabel;
        private readonly ILabel _middleSectionLabel;
        private readonly ILabel _bottomSectionLabel;

        /// <summary>
        /// Constructor of bigger status button
        /// </summary>
        /// <param name="skinId">Skin id</param>
        /// <param name="factory">Button factory</param>
        /// <param name="renderer">Renderer</param>
        public BigHostStatusButton(string skinId, IUIControlsFactory factory, IHostStatusButtonRenderer renderer)
            : base(skinId, factory, renderer)
        {
            // Only the captions pass true here, so only they get their own style on each skin
            // apply; the percent labels keep the skin's style.
            _topSectionLabel = createLabel(factory, true);
            _middleSectionLabel = createLabel(factory, true);
            _bottomSectionLabel = createLabel(factory, true);
            // Captions sit at x 26 and the percent labels at x 66 on the same rows (y 24, 56 and
            // 86), so each caption reads just left of its value.
            _topSectionLabel.Location = new Point(26, 24);
            _middleSectionLabel.Location = new Point(26, 56);
            _bottomSectionLabel.Location = new Point(26, 86);
            // The base host button sets this to 4 in its constructor, which runs first; this
            // assignment then replaces it with 0.
            PadLabelTextTo = 0;
        }

        /// <summary>
        /// Creates and adjust base labels - percents of the three host characteristics
        /// </summary>
        /// <param name="factory">Controls factory</param>
        protected override void CreateAndLocateBaseLabels(IUIControlsFactory factory)
        {
            // Uses the private helper without a separate style, so these labels share
            // BIG_LABEL_SKIN_ID but get no skin-applied handler.
            TopSectionPercentLabel = createLabel(factory);
            MiddleSectionPercentLabel = createLabel(factory);
            BottomSectionPercentLabel = createLabel(factory);
            TopSectionPercentLabel.Location = new Point(66, 24);
            MiddleSectionPercentLabel.Location = new Point(66, 56);
            BottomSectionPercentLabel.Location = new Point(66, 86);
        }

        /// <summary>
        /// Draw bigger host status button
        /// </summary>
        /// <param name="graphics">Abstraction of drawing surface</param>
        /// <param name="selector">ILayerSelector is an object that determines if a layer should be drawn or not.</param>
        protected override void OnDraw(IGraphics graphics, ILayerSelector selector)
        {
            // Captions are drawn after the base button, so they appear over its background and
            // images.
            base.OnDraw(graphics, selector);
            _topSectionLabel.Draw(graphics, selector);
            _middleSectionLabel.Draw(graphics, selector);
            _bottomSectionLabel.Draw(graphics, selector);
        }

        /// <summary>
        /// Update View of bigger host status button
        /// </summary>
        protected override void UpdateViews()
        {
            base.UpdateViews();
            // A host that is neither alive nor loading hides all three captions and leaves their
            // text and colour as they were.
            var isVisible = InfoObject.IsAlive || InfoObject.IsLoading;
            setLabelVisibility(isVisible);
            if (isVisible)
            {
                updateLabel(_topSectionLabel, InfoObject.CPUSeverity, StringResources.HostStatusPanel_CPU);
                updateLabel(_middleSectionLabel, InfoObject.NetSeverity, StringResources.HostStatusPanel_Net);
                updateLabel(_bottomSectionLabel, InfoObject.HDDSeverity, StringResources.HostStatusPanel_HDD);
            }
        }

        private ILabel createLabel(IUIControlsFactory factory, bool isNeedSeparateStyle = false)
        {
            var label = factory.CreateLabel(BIG_LABEL_SKIN_ID);
            // Adding to Controls makes the label a child of this button.
            Controls.Add(label);
            if (isNeedSeparateStyle)
                label.SkinApplied += label_SkinApplied;
            return label;
        }
        /// <summary>
        /// The label's style is replaced by a new LabelStyle built from its current one, and
        /// UpdateViews then writes text and colour onto that new style.
        /// </summary>
        private void label_SkinApplied(object sender, EventArgs e)
        {
            (sender as ILabel).Style = new LabelStyle((sender as ILabel).Style);
            UpdateViews();
        }
        private void setLabelVisibility(bool isVisible)
        {
            _topSectionLabel.IsVisible = isVisible;
            _middleSectionLabel.IsVisible = isVisible;
            _bottomSectionLabel.IsVisible = isVisible;
        }

        private void updateLabel(ILabel label, StatusSeverity state, string text)
        {
            label.Text = text;
            // The colour is written into the label's current style object rather than set as a
            // label property.
            label.Style.FontParams.Color = getColorByState(state);
        }
        private Color getColorByState(StatusSeverity state)
        {
            // Without a style every caption stays white; with one, Notable maps to
            // YellowStatusColor, and any severity other than the three listed also falls back to
            // white.
            if (StatusButtonStyle == null)
                return Color.White;
            switch (state)
            {
                case StatusSeverity.Critical:
                    return StatusButtonStyle.RedStatusColor;
                case StatusSeverity.Notable:
                    return StatusButtonStyle.YellowStatusColor;
                case StatusSeverity.Normal:
                    return StatusButtonStyle.GreenStatusColor;
                default:
                    return Color.White;
            }
        }
    }
}
