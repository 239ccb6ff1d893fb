/*
 * Builds a selectable thumbnail button for one layout: a preview picture with the layout's grid
 * cells drawn over it, small marker icons for the shared, alarm and default states, and a hidden
 * delete button. The constructor creates these child widgets and pins them in place with
 * spring-layout constraints. The boolean state properties just show or hide the matching widget.
 * When a skin is applied, UpdateLayoutImage frees the old preview and builds a new one from the
 * style's resource name, scaling each grid rectangle into the style's grid bounds. A registered
 * text editor can be laid over the label for renaming, and Dispose unregisters it and frees the
 * preview.
 */
namespace DRAREREX.Framework.UI.GraphicControls.LayoutSelector
{
    using global::System;
    using global::System.Drawing;
    using global::System.Windows.Forms;

    using Contracts;
    using Contracts.Factories;
    using Contracts.GraphicControls;
    using Contracts.GraphicControls.Button;
    using Contracts.GraphicControls.Button.ImageButton;
    using Contracts.GraphicControls.LayoutSelector;
    using Contracts.GraphicControls.Thumbnail;
    using Contracts.LayoutManager;
    using Contracts.WinFormsControls.TextEditorControl;

    using Images;

    using DRAREREX.BusinessLayer.Utility;
    using DRAREREX.Framework.Utility;

    using Layouts;
    using Utility;
    using UniversalControls;
    using Norvivio.Bl.Security;

    /// <summary>
    /// Implementation of <see cref="ILayoutThumbnail"/> interface.
    /// </summary>
    public class LayoutThumbnail : Thumbnail.Thumbnail, ILayoutThumbnail
    {
        #region fields

        /// <summary>
        /// Fixed at construction and sent out as the data of DeleteLayoutClicked.
        /// </summary>
        private readonly Guid _layoutId;
        private readonly ISimpleButton _deleteLayout;
        private readonly UniversalWidget _sharedImageWidget;
        private readonly UniversalWidget _forAlarmImageWidget;
        private readonly UniversalWidget _defaultImage;

        /// <summary>
        /// Not readonly because Dispose sets it to null after unregistering.
        /// </summary>
        private IButtonTextEditor _textEditor;

        #endregion

        #region Constructors & Destructors

        /// <summary>
        /// Initializes a new instance of <see cref="LayoutThumbnail"/> class.
        /// </summary>
        /// <param name="skinId">The identifier of the graphic skin.</param>
        /// <param name="factory">The factory that creates button.</param>
        /// <param name="layoutId"><see cref="Guid"/> identifier of the layout.</param>
        /// <param name="layoutName">The name of the layout.</param>
        /// <param name="grid">The grid.</param>
        /// <param name="renderer">The renderer.</param>
        /// <param name="textEditor">The text editor.</param>
        public LayoutThumbnail(string skinId, IUIControlsFactory factory, Guid layoutId, string layoutName, RectangleF[] grid, IImageButtonRenderer renderer, IButtonTextEditor textEditor)
            : base(skinId, factory, layoutName, renderer, "{6E7B952B-6ACE-46AF-BC99-7BA6C2556D4F}")
        {
            _layoutId = layoutId;
            Grid = grid;

            _textEditor = textEditor;
            // A null editor is skipped; Dispose undoes this registration.
            _textEditor?.Register(this);

            // The cast needs the factory to also implement IGraphicControlsFactory, otherwise
            // construction throws InvalidCastException.
            _deleteLayout = ((IGraphicControlsFactory)factory).CreateSimpleButton("{E0EB6D1A-7778-4560-81B3-F144414E2F97}");
            _deleteLayout.Click += deleteLayout_Click;
            // Stays hidden until IsDeleteLayoutMode is set to true.
            _deleteLayout.IsVisible = false;
            Controls.Add(_deleteLayout);
            // The base layout must be a SpringLayout; every constraint call in this class relies
            // on the same cast.
            var layout = (SpringLayout)Layout;
            // With zero offsets the delete button sits in the thumbnail's top-right corner.
            layout.SetConstraint(Edge.Top, _deleteLayout, 0, Edge.Top, this);
            layout.SetConstraint(Edge.Right, _deleteLayout, 0, Edge.Right, this);
            
            _sharedImageWidget = new UniversalWidget
            {
                BackgroundImage = new WidgetResourceImage("Shared.shareICO", false, false)
            };
            // Fixing the size to the image's minimum size keeps the icon from being stretched by
            // the layout.
            _sharedImageWidget.FixedSize = _sharedImageWidget.BackgroundImage.MinSize;
            Controls.Add(_sharedImageWidget);
            // Sits 5 pixels above the bottom edge, flush with the left edge.
            layout.SetConstraint(Edge.Bottom, _sharedImageWidget, -5, Edge.Bottom, this);
            layout.SetConstraint(Edge.Left, _sharedImageWidget, 0, Edge.Left, this);
            
            _forAlarmImageWidget = new UniversalWidget
            {
                BackgroundImage = new WidgetResourceImage("Shared.forAlarmICO", false, false)
            };
            _forAlarmImageWidget.FixedSize = _forAlarmImageWidget.BackgroundImage.MinSize;
            Controls.Add(_forAlarmImageWidget);
            layout.SetConstraint(Edge.Bottom, _forAlarmImageWidget, -5, Edge.Bottom, this);
            // Placed 2 pixels to the right of the shared icon, on the same bottom line.
            layout.SetConstraint(Edge.Left, _forAlarmImageWidget, 2, Edge.Right, _sharedImageWidget);

            _defaultImage = new UniversalWidget
            {
                BackgroundImage = new WidgetResourceImage("Shared.defaultICO", false, false)
            };
            _defaultImage.FixedSize = _defaultImage.BackgroundImage.MinSize;
            Controls.Add(_defaultImage);
            layout.SetConstraint(Edge.Top, _defaultImage, 5, Edge.Top, this);
            // The right edge is 3 pixels left of the label's left edge, so this icon appears just
            // before the label text.
            layout.SetConstraint(Edge.Right, _defaultImage, -3, Edge.Left, TextLabel);

            TextLabel.Name = "LayoutThumbnail";
        }

        #endregion

        #region ILayoutThumbnail fields & properties

        /// <inheritdoc />
        public Bitmap LayoutImage
        {
            // The preview is stored as the style's normal image, so it is what the button draws.
            get => ImageButtonStyle.NormalImage;
            set
            {
                // A value is stored only when the left text margin is greater than 10; otherwise
                // the assignment has no effect.
                if (SimpleButtonStyle.TextMargin.Left > 10)
                    ImageButtonStyle.NormalImage = value;
            }
        }

        /// <inheritdoc />
        public ILayoutThumbnailStyle LayoutThumbnailStyle { get; set; }

        /// <inheritdoc />
        public Guid LayoutId => _layoutId;

        /// <inheritdoc />
        public MapLinkInfo MapLink { get; set; }

        /// <inheritdoc />
        public string DisplayID { get; set; }

        /// <inheritdoc />
        public string DisplayName { get; set; }

        /// <inheritdoc />
        public string OwnerName { get; set; }

        /// <inheritdoc />
        public bool IsDeleteLayoutMode
        {
            // Delete mode is nothing more than the delete button's visibility.
            get => _deleteLayout.IsVisible;
            set => _deleteLayout.IsVisible = value;
        }

        /// <inheritdoc />
        public bool IsShared
        {
            get => _sharedImageWidget.IsVisible;
            set => _sharedImageWidget.IsVisible = value;
        }

        /// <inheritdoc />
        public bool IsForAlarm
        {
            get => _forAlarmImageWidget.IsVisible;
            set => _forAlarmImageWidget.IsVisible = value;
        }

        /// <inheritdoc />
        public bool IsDefault
        {
            get => _defaultImage.IsVisible;
            set => _defaultImage.IsVisible = value;
        }

        /// <inheritdoc />
        public RectangleF[] Grid { get; set; }

        #endregion
        
        #region ILayoutThumbnail Members

        /// <inheritdoc />
        public bool CanEditText => IsSelected && SecurityPermissionChecker.CheckFeatureAccessForMainDomain(EFeatureAccess.ViewLayoutNames);

        /// <inheritdoc />
        public void SetTextEditorConstraints(IWinFormsControlAdapter<ITextEditorControl> editor)
        {
            var layout = (SpringLayout)Layout;
            // Old constraints are removed first so repeated calls replace them and do not add to
            // them.
            layout.RemoveLayoutControl(editor);
            Padding margin = getTextEditorMargin();
            // Each edge is inset inside the label by the style margin; for example, a right margin
            // of 4 puts the editor's right edge 4 pixels left of the label's.
            layout.SetConstraint(Edge.Right, editor, -margin.Right, Edge.Right, TextLabel);
            layout.SetConstraint(Edge.Left, editor, margin.Left, Edge.Left, TextLabel);
            layout.SetConstraint(Edge.Top, editor, margin.Top, Edge.Top, TextLabel);
            layout.SetConstraint(Edge.Bottom, editor, -margin.Bottom, Edge.Bottom, TextLabel);

            // Uses the label's font so the edited text looks the same as the shown text. The casts
            // that follow need the adapted control to be a TextBox.
            editor.Adaptee.Control.Font = TextLabel.Style.FontParams.Font.GetFont();
            ((global::System.Windows.Forms.TextBox)editor.Adaptee.Control).BorderStyle = BorderStyle.FixedSingle;
            ((global::System.Windows.Forms.TextBox)editor.Adaptee.Control).Multiline = true;
        }

        /// <inheritdoc />
        public void HideLabel()
        {
            TextLabel.IsVisible = false;
        }

        /// <inheritdoc />
        public void ShowLabel()
        {
            TextLabel.IsVisible = true;
        }
        #endregion

        #region other members
        /// <summary>
        /// Sets the constraints on control.
        /// </summary>
        protected override void SetConstraintsOnControl()
        {
            var layout = (SpringLayout)Layout;
            // Same remove-then-set pattern: the label is inset from the thumbnail's edges by
            // TextMargin, and InvalidateLayout then asks for the positions to be worked out again.
            layout.RemoveLayoutControl(TextLabel);
            layout.SetConstraint(Edge.Right, TextLabel, -SimpleButtonStyle.TextMargin.Right, Edge.Right, this);
            layout.SetConstraint(Edge.Left, TextLabel, SimpleButtonStyle.TextMargin.Left, Edge.Left, this);
            layout.SetConstraint(Edge.Bottom, TextLabel, -SimpleButtonStyle.TextMargin.Bottom, Edge.Bottom, this);
            layout.SetConstraint(Edge.Top, TextLabel, SimpleButtonStyle.TextMargin.Top, Edge.Top, this);
            InvalidateLayout();
        }

        /// <summary>
        /// Updates image.
        /// </summary>
        public void UpdateLayoutImage()
        {
            // The old bitmap is disposed before a new one is made. With no style or an empty
            // resource name, no new preview is built.
            deleteLayoutImage();
            if (this.LayoutThumbnailStyle != null && !string.IsNullOrEmpty(this.LayoutThumbnailStyle.LayoutImage))
                LayoutImage = getNewLayoutImage();
            // Asks for a repaint so the new or removed preview shows.
            Invalidate();
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases resources used by the control.
        /// </summary>
        public override void Dispose()
        {
            // Makes a second Dispose call do nothing.
            if (IsDisposed)
                return;
            if (_textEditor != null)
            {
                _textEditor.Unregister(this);
                _textEditor = null;
            }
            // Frees the preview bitmap, which this control created, before the base class cleans
            // up.
            deleteLayoutImage();
            base.Dispose();
        }

        #endregion

        #region overrides

        /// <summary>
        /// Updates the layout image when the skin is applied.
        /// </summary>
        protected override void OnSkinApplied()
        {
            // The preview is rebuilt before the base handler runs, using the newly applied style.
            UpdateLayoutImage();
            base.OnSkinApplied();
        }


        #endregion

        private Padding getTextEditorMargin()
        {
            // With no style the margin is empty, so the editor covers the label exactly.
            return LayoutThumbnailStyle?.TextEditorMargin ?? Padding.Empty;
        }

        /// <summary>
        /// Occurs when DeleteLayout button clicked.
        /// </summary>
        public event DataEventHandler<Guid> DeleteLayoutClicked;

        private void deleteLayout_Click(object sender, EventArgs e)
        {
            // Sends this thumbnail's layout id so listeners know which layout to delete.
            DeleteLayoutClicked.Call(this, _layoutId);
        }

        private Bitmap getNewLayoutImage()
        {
            // new Bitmap(Image) makes a copy, so drawing the grid does not change the shared
            // resource image.
            var layoutImageBitmap = new Bitmap((Image)ResourceManager.GetResource(LayoutThumbnailStyle.LayoutImage));
            // Without a grid the plain copy is returned.
            if (Grid == null)
                return layoutImageBitmap;
            // The Graphics object is disposed when drawing ends; the bitmap is returned and kept.
            using (Graphics graphics = Graphics.FromImage(layoutImageBitmap))
            {
                drawGrid(graphics, LayoutThumbnailStyle.LayoutGridBounds);
                return layoutImageBitmap;
            }
        }

        private void drawGrid(Graphics graphics, Rectangle bounds)
        {
            var gridLinePen = new Pen(LayoutThumbnailStyle.GridLineColor);
            // Moves the origin to the bounds' top-left corner so grid coordinates are measured
            // from there.
            graphics.TranslateTransform(bounds.Left, bounds.Top);
            foreach (RectangleF grid in Grid)
            {
                // Grid values are treated as fractions of the bounds. For example, with bounds
                // 100x60 at (10,20), the cell (0.5,0,0.5,1) becomes a 50x60 rectangle at (50,0),
                // which is (60,20) in image pixels.
                float left = grid.Left * bounds.Width;
                float top = grid.Top * bounds.Height;
                float width = grid.Width * bounds.Width;
                float height = grid.Height * bounds.Height;
                graphics.DrawRectangle(gridLinePen, left, top, width, height);
            }
        }

        private void deleteLayoutImage()
        {
            // Reads the property, which returns the style's normal image, so both branches act on
            // that image.
            if (LayoutImage != null)
            {
                LayoutImage.Dispose();
                LayoutImage = null;
            }
        }
    }
}
