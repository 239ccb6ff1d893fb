/*
 * Implements a two-stage delete-confirmation dialog on top of a time-range dialog. The first Apply
 * click does not delete; it reveals a warning image and text and locks the time range. A second
 * click passes control to the base apply logic. The nullable _warningAccepted field drives the
 * stage: null means choosing the range, false means the warning is shown, and true means
 * confirmed. UpdateControlsVisibility, UpdateConstraint and IsTimeRangeAvailable all branch on it,
 * and Show resets it to null on every opening.
 */
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Images;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.LocalizableResources;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;

namespace DRAREREX.Framework.UI.GraphicControls.Dialog
{
    using Label = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Label;
    public class ArchiveDeleteIntervalDialog : BaseTimeRangeDialog, IArchiveDeleteIntervalDialog
    {
        public const string SKIN_ID = "{E46F87B8-AF33-4735-A442-15CF67D91618}";
        private readonly UniversalWidget _warningImage = new UniversalWidget();
        private Label _warningLabel;
        /// <summary>
        /// Tri-state stage flag. ApplyButtonClicked moves it only forward (null, then false, then
        /// true), and only Show sets it back to null.
        /// </summary>
        private bool? _warningAccepted;

        private UniversalWidget _separator;
        private Label _selectedChannels = new Label(null);
        private UniversalWidget _warningSeparator;

        public string WarningImage { get; set; }

        private IVideoChannel[] _channels;
        public IVideoChannel[] Channels
        {
            get { return _channels; }
            set
            {
                // Relabels whichever label _selectedChannels currently holds; after InitControls
                // that is the created label, not the field initializer's. A zero-length array
                // disables Apply, so nothing can be deleted without cameras.
                _channels = value;
                _selectedChannels.Text = StringResources.Global_SelectedCamerasFormat(_channels.Length);
                ApplyButton.IsEnabled = _channels.Length > 0;
            }
        }

        public ArchiveDeleteIntervalDialog(string skinId, IUIControlsFactory factory, IGraphicControlRenderer renderer)
            : base(skinId, factory, renderer)
        {
            Caption = StringResources.ArchiveDeleteIntervalDialog_Title;
        }

        protected override bool IsTimeRangeAvailable()
        {
            // Once the warning stage starts (false or true), the range is no longer editable, so
            // the interval the user confirms is the one that is deleted.
            return base.IsTimeRangeAvailable() && !_warningAccepted.HasValue;
        }

        public override void Show(IBaseRootPane rootPane, ContentAlignment alignment, Point location)
        {
            // Resets the stage so a reopened dialog always starts at range selection rather than
            // at the warning.
            _warningAccepted = null;
            base.Show(rootPane, alignment, location);
        }

        protected override void OnSkinApplied()
        {
            // Both separators are created before base.OnSkinApplied runs, because UpdateConstraint
            // dereferences them in both branches.
            _separator = CreateSeparator();
            _warningSeparator = CreateSeparator();
            _warningSeparator.IsVisible = false;

            // WarningImage must already be set, since the image resource is built from it here;
            // the widget then takes the image's minimum size as its fixed size.
            _warningImage.BackgroundImage = new WidgetResourceImage(WarningImage, false, false);
            _warningImage.FixedSize = _warningImage.BackgroundImage.MinSize;

            base.OnSkinApplied();
        }

        protected override void ApplyButtonClicked()
        {
            // Advances the stage. The first click gives false (show the warning), the second gives
            // true (confirmed), and any later click returns without relaying out or applying
            // twice.
            if (_warningAccepted == null)
            {
                _warningAccepted = false;
            }
            else if (_warningAccepted == false)
            {
                _warningAccepted = true;
            }
            else
            {
               return;
            }

            UpdateControlsVisibility();

            UpdateConstraint();

            // Only the confirming second click reaches the base apply; the first click just
            // re-lays out the dialog with the warning.
            if (_warningAccepted.HasValue && _warningAccepted.Value)
            {
                base.ApplyButtonClicked();
            }
        }

        protected override void UpdateControlsVisibility()
        {
            base.UpdateControlsVisibility();

            // In both warning states the warning widgets are added to the panel and shown; in the
            // range stage they stay hidden as set in InitControls.
            if (_warningAccepted.HasValue)
            {
                ContentPanel.Controls.Add(_warningImage);
                ContentPanel.Controls.Add(_warningLabel);
                _warningImage.IsVisible = _warningLabel.IsVisible = _warningSeparator.IsVisible = true;
            }
        }

        protected override void InitControls()
        {
            base.InitControls();

            ApplyButton.Text = StringResources.Global_Delete;

            _selectedChannels = CreateLabel(StringResources.Global_SelectedCamerasFormat(0));
            _selectedChannels.IsVisible = true;
            ContentPanel.Controls.Add(_selectedChannels);

            _warningImage.IsVisible = false;
            // Negative top padding shifts the warning icon up by 5 px, with a 5 px left inset.
            _warningImage.Padding = new Padding(5, -5, 0, 0);

            _warningLabel = CreateLabelWithSubHeader("");
            _warningLabel.MultiLine = true;
            _warningLabel.AutoSizeX = false;
            _warningLabel.AutoSize = false;
            _warningLabel.IsVisible = false;

            // Literal backslash-n sequences in the resource text become real line breaks, so the
            // multi-line label wraps where the resource marks it.
            _warningLabel.Text = StringResources.BookmarkDialog_AttentionRemoveMessage
                .Replace(@"\n", global::System.Environment.NewLine);
        }

        protected override void UpdateConstraint()
        {
            if (!_warningAccepted.HasValue)
            {
                // Range stage: the period controls come first, then the camera count 10 px under
                // PeriodSeparator, then a separator and the buttons.
                ContentPanelLayout.DiscardConstraints();

                SetPeriodConstraint();
                ContentPanelLayout.SetConstraint(Edge.Top, _selectedChannels, 10, Edge.Bottom, PeriodSeparator);
                ContentPanelLayout.SetConstraint(Edge.Left, _selectedChannels, 0, Edge.Left, ContentPanel);

                SetSeparatorConstraint(_separator, _selectedChannels, 5);

                SetButtonsConstraint(_separator);
            }
            else
            {
                ContentPanelLayout.DiscardConstraints();

                // manually calc label size and position
                var size = TextureManager.MeasureText(_warningLabel.Text, _warningLabel.Style.FontParams.ThemeFont,
                    TextFormatFlags.WordBreak | TextFormatFlags.TextBoxControl,
                    new Size(ContentPanel.Size.Width - _warningImage.Width - _warningImage.Padding.Horizontal - 20,
                        ContentPanel.Height*2));
                // Width is the panel width minus the icon width, its horizontal padding and 20 px.
                // Height may reach twice the panel height, so WordBreak wrapping is not clipped.
                // Auto-size is off, so this measured size is what the label keeps.
                _warningLabel.Size = new Size(size.Width, size.Height);

                // Label sits 5 px from the top and clears the icon plus 5 px. The icon's top
                // offset is half the label height minus half its width: for a 60 px label and a 24
                // px icon, 30 - 12 = 18 px.
                ContentPanelLayout.SetConstraint(Edge.Top, _warningLabel, 5, Edge.Top, ContentPanel);
                ContentPanelLayout.SetConstraint(Edge.Left, _warningLabel, _warningImage.Width + 5, Edge.Left,
                    ContentPanel);
                ContentPanelLayout.SetConstraint(Edge.Right, _warningLabel, 0, Edge.Right, ContentPanel);

                // center image among label height
                ContentPanelLayout.SetConstraint(Edge.Top, _warningImage, size.Height/2 - _warningImage.Width/2, Edge.Top, ContentPanel);

                // SetPeriodConstraint is not called in this stage, so the camera count is anchored
                // below the warning separator instead of PeriodSeparator.
                SetSeparatorConstraint(_warningSeparator, _warningLabel, 5);

                // set period constraints manualy to place selected cameras properly in second stage
                ContentPanelLayout.SetConstraint(Edge.Top, _selectedChannels, 10, Edge.Bottom, _warningSeparator);
                ContentPanelLayout.SetConstraint(Edge.Left, _selectedChannels, 0, Edge.Left, ContentPanel);

                SetSeparatorConstraint(_separator, _selectedChannels, 5);

                SetButtonsConstraint(_separator);
            }
        }
    }
}
