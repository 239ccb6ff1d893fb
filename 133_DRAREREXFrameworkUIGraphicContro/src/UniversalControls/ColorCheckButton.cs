/*
 * Fixed 27x27 checkable button that shows a color swatch. The constructor renders four bitmaps
 * once from SVG resources: normal and hovered, each checked and unchecked. It passes black for
 * checked and transparent for unchecked, along with the visual color. updateIcon swaps among these
 * bitmaps on every hover or check change. The functional color, which may differ from the
 * displayed one, gives the localized tooltip and is exposed with optional HSV ranges. Dispose
 * unhooks the handler and releases all four bitmaps before the base.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.Images;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.GraphicControls.Images;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using System.Collections.Generic;
using System.Drawing;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    /// <summary>
    /// Checkable button that represents a color.
    /// </summary>
    public class ColorCheckButton : Button
    {
        /// <summary>
        /// Resolved once when the type is first used, so the resource manager must be registered
        /// before the first instance is created.
        /// </summary>
        private static readonly IResourceManager _resourceManager = ServiceLocator.GetInstance<IResourceManager>();
        private static readonly string _imageName = "Button.ColoredButton";
        private static readonly string _hoveredImageName = "Button.HoveredColoredButton";
        private static readonly Size _size = new Size(27, 27);
        private static readonly Color _checkedColor = Color.Black;
        private static readonly Color _uncheckedColor = Color.Transparent;

        private readonly Color _functionalColor;
        /// <summary>
        /// The displayed color defaults to the functional color when none is given.
        /// </summary>
        private readonly Color _visualColor;

        private IWidgetImage _iconChecked;
        private IWidgetImage _iconUnchecked;
        private IWidgetImage _hoveredIconChecked;
        private IWidgetImage _hoveredIconUnchecked;

        public ColorCheckButton(Color funcColor, Color? visualColor = null, List<HsvRangeSet> ranges = null,
            bool stretch = false, bool tiled = false)
            : base("", stretch, tiled, false, true)
        {
            _functionalColor = funcColor;
            _visualColor = visualColor ?? funcColor;
            HsvRanges    = ranges;

            // The icons must exist before SetIconDirect below and before any hover or check event
            // can call updateIcon.
            createColoredIcons();

            FixedSize = _size;
            IsCheckable = true;

            // The button starts unchecked and not hovered.
            SetIconDirect(_iconUnchecked);
            ToolTipInfo.Title = _functionalColor.ToLocalizedString();

            CheckedChanged += coloredCheckedButton_CheckedChanged;
        }

        public Color FunctionalColor => _functionalColor;
        public List<HsvRangeSet> HsvRanges { get; }

        public override void Dispose()
        {
            // Returning early keeps the handler removal and the bitmap disposal from running
            // twice.
            if (IsDisposed)
                return;

            CheckedChanged -= coloredCheckedButton_CheckedChanged;

            _iconChecked.Dispose();
            _iconUnchecked.Dispose();
            _hoveredIconChecked.Dispose();
            _hoveredIconUnchecked.Dispose();

            base.Dispose();
        }

        protected override void OnHoveredChanged()
        {
            base.OnHoveredChanged();
            updateIcon();
        }

        private void updateIcon()
        {
            // Hover takes precedence; the check state then picks between the two icons of the
            // chosen pair.
            if (IsHovered)
            {
                SetIconDirect(IsChecked ? _hoveredIconChecked : _hoveredIconUnchecked);
                return;
            }

            SetIconDirect(IsChecked ? _iconChecked : _iconUnchecked);
        }

        private void coloredCheckedButton_CheckedChanged(object sender, global::System.EventArgs e)
        {
            updateIcon();
        }

        private void createColoredIcons()
        {
            _iconChecked = new WidgetBitmap(
                _resourceManager.GetSvgResource(_size, _imageName, _checkedColor, _visualColor));
            _iconUnchecked = new WidgetBitmap(
                _resourceManager.GetSvgResource(_size, _imageName, _uncheckedColor, _visualColor));

            _hoveredIconChecked = new WidgetBitmap(
                _resourceManager.GetSvgResource(_size, _hoveredImageName, _checkedColor, _visualColor));
            _hoveredIconUnchecked = new WidgetBitmap(
                _resourceManager.GetSvgResource(_size, _hoveredImageName, _uncheckedColor, _visualColor));
        }
    }
}
