/*
 * Builds the confirmation dialog shown before a bookmark is deleted: it lists the bookmark's
 * period, camera count and note next to a warning image, with the apply button relabelled as
 * delete. InitControls creates the labels, and Show fills their text from Bookmark and clears the
 * cached size. GetPreferredSize measures the widest label row once and caches the result, and
 * UpdateConstraint places the rows in a constraint layout again on every size change. Both sizing
 * and layout take their left pad from the warning image width, which OnSkinApplied sets from the
 * WarningImage resource. Show writes to labels that InitControls creates, so InitControls must run
 * first.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Norvivio.Bl.Bookmarks;
using DRAREREX.BusinessLayer.Contracts.Configuration.Dialog;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Container;
using DRAREREX.Framework.UI.GraphicControls.Dialog;
using DRAREREX.Framework.UI.GraphicControls.Images;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark
{
    using Label = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Label;
    public class RemoveBookmarkDialog : BaseContextDialog, IBookmarkDialog
    {
        #region Fields

        /// <summary>
        /// Passed to the base constructor as the skin identifier for this dialog.
        /// </summary>
        public const string SKIN_ID = "{D50BE3DB-54F1-4360-91CD-5995F2FD9215}";

        private Label _periodBeginLabel;
        private Label _periodBeginValue;
        private Label _periodEndLabel;
        private Label _periodEndValue;

        private Label _cameraCountLabel;
        private Label _cameraCountValue;

        private Label _protectLabel;
        private Label _protectValue;

        private Label _commentLabel;
        private Label _commentValue;

        private Label _titleLabel;
        private Label _confirmLabel;

        private readonly UniversalWidget _warningImage = new UniversalWidget();

        /// <summary>
        /// Cached result of GetPreferredSize; Size.Empty means it has not been computed since the
        /// last Show.
        /// </summary>
        private Size _preferredSize = Size.Empty;

        /// <summary>
        /// Resource name that OnSkinApplied loads into _warningImage; its size drives the left pad
        /// of the content.
        /// </summary>
        public string WarningImage { get; set; }

        #endregion

        #region Properties

        public Norvivio.Bl.Bookmarks.Bookmark Bookmark { get; }
        /// <summary>
        /// Taken from bookmark.Clone() at construction, while Bookmark keeps the instance that was
        /// passed in.
        /// </summary>
        public Norvivio.Bl.Bookmarks.Bookmark OriginBookmark { get; }

        #endregion

        #region ISecondaryDialogOnwer

        /// <summary>
        /// Always None, because this dialog opens no secondary dialog.
        /// </summary>
        public ESecondaryDialog LastSecondaryDialog => ESecondaryDialog.None;

        #endregion

        #region Construct / Destruct

        public RemoveBookmarkDialog(IUIControlsFactory factory, IGraphicControlRenderer renderer,
            Norvivio.Bl.Bookmarks.Bookmark bookmark)
            : base(SKIN_ID, factory, renderer)
        {
            // Guard.ArgumentNotNull returns the bookmark it checks, so that result is stored
            // directly.
            Bookmark = Guard.ArgumentNotNull(bookmark, nameof(bookmark));
            OriginBookmark = bookmark.Clone();

            Caption = StringResources.BookmarkDialog_RemoveBookmark;
        }

        #endregion

        #region Public Functions

        public override void Show(IBaseRootPane rootPane, ContentAlignment alignment, Point location)
        {
            // Value labels are filled before base.Show so that their widths reflect the current
            // bookmark when the size is measured.
            _periodBeginValue.Text = Bookmark.LocalTimeRange.Begin.GetShortDateLongTimePreview();
            _periodEndValue.Text = Bookmark.LocalTimeRange.End.GetShortDateLongTimePreview();
            _cameraCountValue.Text = Bookmark.CameraDescriptions.Descriptions.Count.ToString();
            // _commentValue has AutoSize off and its right edge is pinned by UpdateConstraint, so
            // the tooltip repeats the full message that the label may clip.
            _commentValue.Text = Bookmark.Message;
            _commentValue.ToolTipInfo.Title = StringResources.BookmarkView_Bookmark_Note;
            _commentValue.ToolTipInfo.Text = Bookmark.Message;
            // Clears the cache so that GetPreferredSize measures the new texts instead of
            // returning the width from the previous show.
            _preferredSize = Size.Empty;

            base.Show(rootPane, alignment, location);
        }

        #endregion

        #region Protected Functions

        protected override void OnSkinApplied()
        {
            _warningImage.BackgroundImage = new WidgetResourceImage(WarningImage);
            // The widget is fixed to the image's minimum size, and that size then feeds
            // getContentWestPad.
            _warningImage.FixedSize = _warningImage.BackgroundImage.MinSize;

            base.OnSkinApplied();
        }

        /// <summary>
        /// The override has an empty body, so the base visibility logic does not run for this
        /// dialog.
        /// </summary>
        protected override void UpdateControlsVisibility()
        {
        }

        protected override void OnSizeChanged()
        {
            base.OnSizeChanged();
            // Constraints are rebuilt on each resize because fieldLength depends on Width.
            UpdateConstraint();
        }

        protected override Size GetPreferredSize(Size proposedSize)
        {
            // Returns the cached size until Show resets it.
            if (_preferredSize != Size.Empty)
                return _preferredSize;
            
            // The base result supplies only the height; the width is recomputed below.
            var buttonsSize = base.GetPreferredSize(proposedSize);
            // Each tuple is one row, and a null entry counts as zero width, so title and confirm
            // rows count only their single label. For example, rows of 120+80 and 100+60 give 200.
            var paramsMaxLength = new (Label, Label)[]
                {
                    (_periodBeginLabel, _periodBeginValue),
                    (_periodEndLabel, _periodEndValue),
                    (_cameraCountLabel, _cameraCountValue),
                    (_protectLabel, _protectValue),
                    (_titleLabel, null),
                    (_confirmLabel, null),
                }.
                Max(item =>(item.Item1?.Width ?? 0) + (item.Item2?.Width ?? 0));

            // Example: a 32 px image gives a pad of 47, so a widest row of 200 gives a width of 47
            // + 200 + 50 = 297.
            var preferredWidth = getContentWestPad() + paramsMaxLength + 50; // отступ 50, чтобы всё красиво укладывалось
            _preferredSize = new Size(preferredWidth, buttonsSize.Height);

            return _preferredSize;
        }

        protected override void InitControls()
        {
            base.InitControls();

            ApplyButton.Text = StringResources.Global_Delete;
            _warningImage.Padding = new Padding(5, -5, 0, 0);

            ContentPanel.Controls.Add(_warningImage);

            _periodBeginLabel = createParamLabel(StringResources.RemoveBookmarkDialog_Period_From);
            _periodBeginValue = createParamValue();

            _periodEndLabel = createParamLabel(StringResources.RemoveBookmarkDialog_Period_To);
            _periodEndValue = createParamValue();

            _cameraCountLabel = createParamLabel(StringResources.RemoveBookmarkDialog_CameraCount);
            _cameraCountValue = createParamValue();

            _commentLabel = createParamLabel(StringResources.BookmarkView_Bookmark_Note);
            _commentValue = createParamValue();
            _commentValue.AutoSize = false;

            _titleLabel = CreateLabelWithSubHeader(StringResources.RemoveBookmarkDialog_Header + ":");
            _confirmLabel = CreateLabelWithSubHeader(StringResources.RemoveBookmarkDialog_Confirm);
        }

        private Label createParamLabel(string text)
        {
            return CreateLabel(text + ":");
        }

        private Label createParamValue()
        {
            return CreateLabel("");
        }

        protected override void UpdateConstraint()
        {
            // Old constraints are dropped first so that repeated calls from OnSizeChanged do not
            // pile up.
            ContentPanelLayout.DiscardConstraints();

            var contentPadding = 2;
            var rowOffset = 5;
            var eastOffset = 5;
            var contentYOffset = 10;

            var westOffset = getContentWestPad();

            // Widest caption among the parameter labels, with null counting as 0.
            var labelMaxLength = new[]
                {
                    _periodBeginLabel,
                    _periodEndLabel,
                    _cameraCountLabel,
                    _protectLabel,
                    _commentLabel
                }
                .Max(label => label?.Width ?? 0);
            // Example: Width 300, a 32 px image and a widest label of 90 give a fieldLength of 300
            // - 32 - 90 - 35 = 143.
            var fieldLength = Width - _warningImage.Width - labelMaxLength - 35; // здесь - фикс. знач. ширины под кнопки

            ContentPanelLayout.SetConstraint(Edge.Top, _titleLabel, rowOffset, Edge.Top, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Left, _titleLabel, westOffset, Edge.Left, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Right, _titleLabel, 0, Edge.Right, ContentPanel);

            ContentPanelLayout.SetConstraint(Edge.Top, _periodBeginLabel, contentYOffset, Edge.Bottom, _titleLabel);
            // Every parameter label's right edge gets the same -fieldLength offset, so the
            // captions end in one column and each value starts contentPadding to the right of it.
            ContentPanelLayout.SetConstraint(Edge.Right, _periodBeginLabel, -fieldLength, Edge.Right, ContentPanel); // без фикс отступа
            ContentPanelLayout.SetConstraint(Edge.Top, _periodBeginValue, contentYOffset, Edge.Bottom, _titleLabel);
            ContentPanelLayout.SetConstraint(Edge.Left, _periodBeginValue, contentPadding, Edge.Right, _periodBeginLabel);

            ContentPanelLayout.SetConstraint(Edge.Top, _periodEndLabel, rowOffset, Edge.Bottom, _periodBeginLabel);
            ContentPanelLayout.SetConstraint(Edge.Right, _periodEndLabel, -fieldLength, Edge.Right, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Top, _periodEndValue, rowOffset, Edge.Bottom, _periodBeginLabel);
            ContentPanelLayout.SetConstraint(Edge.Left, _periodEndValue, contentPadding, Edge.Right, _periodEndLabel);

            ContentPanelLayout.SetConstraint(Edge.Top, _cameraCountLabel, rowOffset, Edge.Bottom, _periodEndLabel);
            ContentPanelLayout.SetConstraint(Edge.Right, _cameraCountLabel, -fieldLength, Edge.Right, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Top, _cameraCountValue, rowOffset, Edge.Bottom, _periodEndLabel);
            ContentPanelLayout.SetConstraint(Edge.Left, _cameraCountValue, contentPadding, Edge.Right, _cameraCountLabel);

            // The comment row is placed under the camera count row.
            var lastTop = _cameraCountLabel;

            ContentPanelLayout.SetConstraint(Edge.Top, _commentLabel, rowOffset, Edge.Bottom, lastTop);
            ContentPanelLayout.SetConstraint(Edge.Right, _commentLabel, -fieldLength, Edge.Right, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Top, _commentValue, rowOffset, Edge.Bottom, lastTop);
            ContentPanelLayout.SetConstraint(Edge.Left, _commentValue, contentPadding, Edge.Right, _commentLabel);
            // Unlike the other values, the comment value is also pinned on the right, so it has a
            // fixed width and does not grow with its text.
            ContentPanelLayout.SetConstraint(Edge.Right, _commentValue, -eastOffset, Edge.Right, ContentPanel);

            // The confirmation line sits contentYOffset below the comment row and spans from the
            // west pad to the east offset.
            ContentPanelLayout.SetConstraint(Edge.Top, _confirmLabel, contentYOffset, Edge.Bottom, _commentLabel);
            ContentPanelLayout.SetConstraint(Edge.Left, _confirmLabel, westOffset, Edge.Left, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Right, _confirmLabel, -eastOffset, Edge.Right, ContentPanel);
            
            // The image is centred vertically on the content panel, then shifted by 5 minus the
            // cancel button height.
            ContentPanelLayout.SetConstraint(Edge.VerticalCenter, _warningImage, -CancelButton.Height + 5, Edge.VerticalCenter, ContentPanel);
            ContentPanelLayout.SetConstraint(Edge.Left, _warningImage, eastOffset, Edge.Left, ContentPanel);

            // _confirmLabel is the bottom-most content row, and it is the control passed on to the
            // button layout.
            SetButtonsConstraint(_confirmLabel);
        }

        private int getContentWestPad()
        {
            // Left pad for content in both GetPreferredSize and UpdateConstraint: the image width
            // plus 15, so 47 for a 32 px image.
            return _warningImage.Width + 15;
        }

        #endregion
    }
}
