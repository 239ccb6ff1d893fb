using System.Drawing;

using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.LayoutManager;

namespace DRAREREX.Framework.UI.GraphicControls.DeviceInfo
{
    /// <summary>
    /// Represents widget for displaying general host information, always in small size.
    /// Consists of three rows of information: first row display cpu percents, second row displays percents for network load and hdd load.
    /// </summary>
    public class HostStatusButton : BaseStatusButton, IHostStatusButton
    {
        /// <summary>
        /// Label for displaying percents of second characteristic
        /// </summary>
        protected ILabel MiddleSectionPercentLabel;

        private readonly IHostStatusButtonRenderer _renderer;

        private IHostStatusInfoObject _infoObject;

        /// <summary>
        /// Gets or sets status button style of host. Contains all images, that should display on buttons.
        /// </summary>
        public IHostStatusButtonStyle StatusButtonStyle { get; set; }

        /// <summary>
        /// Main constructor
        /// </summary>
        /// <param name="skinId">Skin identifier</param>
        /// <param name="factory">Factory for presentation controls</param>
        /// <param name="renderer">Renderer for picture box</param>
        public HostStatusButton(string skinId, IUIControlsFactory factory, IHostStatusButtonRenderer renderer) : base(skinId, factory, renderer)
        {
            // The renderer is stored so it can draw after the labels in OnDraw.
            _renderer = renderer;
            // Small host buttons pad label text to 4. BigHostStatusButton resets this to 0 after
            // this constructor runs.
            PadLabelTextTo = 4;
        }

        /// <summary>
        /// Adjust button size after skin applied
        /// </summary>
        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();
            // Without a style the size is left unchanged. Otherwise it takes the background image
            // size or the fixed ButtonSize.
            if (StatusButtonStyle != null)
                Size = StatusButtonStyle.IsAutoSizeAsBackground
                           ? ResourceManager.GetResourceSize(StatusButtonStyle.BackgroundImage)
                           : StatusButtonStyle.ButtonSize;
        }

        /// <summary>
        /// Creates labels and adjust their positions: creates third percent label
        /// </summary>
        /// <param name="factory">Controls factory</param>
        protected override void CreateAndLocateBaseLabels(IUIControlsFactory factory)
        {
            base.CreateAndLocateBaseLabels(factory);
            // The middle label is created after the base top and bottom labels and placed at (19,
            // 25), between them.
            MiddleSectionPercentLabel = CreatePercentLabel(factory);
            MiddleSectionPercentLabel.Location = new Point(19, 25);
        }

        /// <summary>
        /// Draws host status button with labels and picture box
        /// </summary>
        /// <param name="graphics">Abstraction of drawing surface</param>
        /// <param name="selector">ILayerSelector is an object that determines if a layer should be drawn or not.</param>
        protected override void OnDraw(IGraphics graphics, ILayerSelector selector)
        {
            base.OnDraw(graphics, selector);
            // The middle label is drawn by hand after the base. The renderer then draws last, over
            // all labels.
            MiddleSectionPercentLabel.Draw(graphics, selector);
            _renderer.Draw(this);
        }

        /// <summary>
        /// Gets or sets host info object with statuses of all characteristics.
        /// </summary>
        public IHostStatusInfoObject InfoObject
        {
            get { return _infoObject; }
            set {
                // Setting the object refreshes the view at once, so the value must not be null.
                _infoObject = value;
                UpdateViews();
            }
        }

        /// <summary>
        /// Updates view, update text and visibility of control items.
        /// </summary>
        protected virtual void UpdateViews()
        {
            var isVisible = InfoObject.IsLoading || InfoObject.IsAlive;
            SetBaseLabelVisibility(isVisible);
            // The middle label is not handled by SetBaseLabelVisibility, so its visibility is set
            // here with the same rule.
            MiddleSectionPercentLabel.IsVisible = isVisible;
            if (isVisible)
            {
                // Base text arguments are top then bottom: CPU goes to the top row and HDD to the
                // bottom. Network goes in the middle.
                UpdateBaseStatusText(InfoObject.CpuUsagePercentMessage, InfoObject.HDDUsageMessage);
                UpdateLabelText(MiddleSectionPercentLabel, InfoObject.NetUsagePercentMessage);
            }
        }
    }
}
