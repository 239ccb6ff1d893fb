/*
 * Hosts a GraphicPane whose root pane stacks a camera selector at the top and a preview widget
 * below it that fills the rest of the pane. ShowCameraPreview places a video frame in that widget.
 * If a camera is already selected at that moment, a titles editor in edit mode is laid over the
 * frame. Area and opacity edits, camera choices and preview size changes are re-raised as this
 * control's own events. The control sizes itself from its preferred size: the height below the
 * selector is fitted to the video aspect ratio. Changing MinimumSize, MaximumSize or the video's
 * source size resizes the control again.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Titles;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using OpenTK.Graphics;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel
{
	public class TextSourcePreview : Control, ITextSourcePreview
    {
	    public event EventHandler PreviewSizeChanged;
	    public event DataEventHandler<RectangleF> AreaChanged;
	    public event DataEventHandler<double> OpacityChanged;
	    public event DataEventHandler<string> CameraSelected;

        public TextSourcePreview(
	        IGraphicControlsFactory controlsFactory, 
			IRootPaneLayerDrawerFactory rootPaneLayerDrawerFactory,
	        IFrameTimer frameTimer,
	        IRenderingContext renderingContext)
        {
	        Guard.ArgumentNotNull(renderingContext, nameof(renderingContext));
	        Guard.ArgumentNotNull(controlsFactory, nameof(controlsFactory));

            // All graphic content lives in this pane's root pane; the pane itself is the only
            // WinForms child and fills the control.
            _graphicPane = new GraphicPane(
		        controlsFactory, rootPaneLayerDrawerFactory, renderingContext, frameTimer,
		        null, controlsFactory.CreateToolTipProcessor(), GraphicsMode.Default) {Dock = DockStyle.Fill};
            SpringLayout layout = new SpringLayout();
            RootPane.Layout = layout;
            Controls.Add(_graphicPane);

            // One editor instance is created here and reused by every preview that is shown;
            // MaxOpacity caps its opacity at 0.75.
            _editor = new TitlesView
            {
                EditMode = true,
                MaxOpacity = 0.75,
            };

            // The handlers read the editor's current Area and Opacity instead of the event
            // arguments, then forward them through this control's events.
            _editor.AreaChanged += (sender, args) => onTitleBoundsChanged(_editor.Area);
            _editor.OpacityChanged += (sender, args) => onTitleOpacityChanged(_editor.Opacity);

            _cameraPropertyView = new CameraPropertyView();
            RootPane.Controls.Add(_cameraPropertyView);
            // AutoSize lets the selector's content decide its height, which CameraSelectorHeight
            // reports and GetPreferredSize subtracts.
            _cameraPropertyView.AutoSize = true;
            
            layout.SetConstraint(Edge.Left, _cameraPropertyView, 0, Edge.Left, RootPane);
            layout.SetConstraint(Edge.Top, _cameraPropertyView, 0, Edge.Top, RootPane);

            _cameraPropertyView.CameraSelected += (sender, args) => onCameraSelected(args.Data);

            _previewContainer = controlsFactory.CreateWidget(string.Empty);
            RootPane.Controls.Add(_previewContainer);

            layout.SetConstraint(Edge.Left, _previewContainer, 0, Edge.Left, RootPane);
            layout.SetConstraint(Edge.Right, _previewContainer, 0, Edge.Right, RootPane);
            // The container's top is tied to the selector's bottom, so the preview takes whatever
            // height the selector leaves.
            layout.SetConstraint(Edge.Top, _previewContainer, 0, Edge.Bottom, _cameraPropertyView);
            layout.SetConstraint(Edge.Bottom, _previewContainer, 0, Edge.Bottom, RootPane);

            _previewLayout = new SpringLayout();
            _previewContainer.Layout = _previewLayout;
        }

        Control IWinFormsControl.Control => this;

        public override Color BackColor
        {
	        get => RootPane.BackgroundColor;
	        set => RootPane.BackgroundColor = value;
        }

        public string SelectedCamera
        {
	        // Yields null when the selector holds no value.
	        get => _cameraPropertyView.Value?.FirstOrDefault();
	        // A null or empty name clears the selection instead of storing an empty entry.
	        set => _cameraPropertyView.Value = value.IsNullOrEmpty() ? null : new[] { value };
        }

        public RectangleF Area
        {
	        get => _editor.Area;
	        set => _editor.Area = value;
        }

        public double Opacity
        {
	        get => _editor.Opacity;
	        set => _editor.Opacity = value;
        }

        /// <summary>
        /// Falls back to the container size when there is no preview or the preview is not an
        /// ILayoutableControl.
        /// </summary>
        public Size PreviewSize => (_previewControl as ILayoutableControl)?.Size ?? _previewContainer.Size;

		public int CameraSelectorHeight => _cameraPropertyView.Height;

		public void ShowCameraPreview(IVideoFrame previewControl)
		{
			// Any earlier preview is detached first, so the container holds at most one preview
			// and the editor is never added twice.
			removePreviewControl();
            _previewControl = Guard.ArgumentNotNull(previewControl, nameof(previewControl));
            _previewControl.ShowTrackingParams = false;

            _previewContainer.Controls.Add(_previewControl);
            _previewControl.SizeChanged += previewControl_SizeChanged;
            _previewControl.VideoSourceSizeChanged += preview_ratioChanged;

            _previewLayout.SetConstraint(Edge.Right, previewControl, 0, Edge.Right, _previewContainer);
            _previewLayout.SetConstraint(Edge.Left, previewControl, 0, Edge.Left, _previewContainer);
            _previewLayout.SetConstraint(Edge.Top, previewControl, 0, Edge.Top, _previewContainer);
            _previewLayout.SetConstraint(Edge.Bottom, previewControl, 0, Edge.Bottom, _previewContainer);

            // The editor overlay is added only when a camera is selected at this point; it takes
            // the preview's drawing area and is pinned to all four of the preview's edges.
            if (!SelectedCamera.IsNullOrEmpty())
            {
                _editor.DrawingArea = previewControl.DrawingArea;
                _previewContainer.Controls.Add(_editor);
                _previewLayout.SetConstraint(Edge.Top, _editor, 0, Edge.Top, _previewControl);
                _previewLayout.SetConstraint(Edge.Right, _editor, 0, Edge.Right, _previewControl);
                _previewLayout.SetConstraint(Edge.Bottom, _editor, 0, Edge.Bottom, _previewControl);
                _previewLayout.SetConstraint(Edge.Left, _editor, 0, Edge.Left, _previewControl);

                // Keeps the editor in front so it is not hidden behind the video.
                _previewContainer.Controls.BringToFront(_editor);
            }
            updateAspectRatio();
        }

		public void RemoveCameraPreview()
		{
			removePreviewControl();
		}

        public void SetCameraSelectorSource(object source)
        {
	        // Sources of any other type are ignored and the selector keeps its current data
	        // source.
	        if (source is GroupComponentDataSource dataSource)
	        {
		        _cameraPropertyView.DataSource = new GroupComponentPropertyView.ComponentDataSource(dataSource);
	        }
        }

		public void ProcessContentUpdate()
		{
			_previewControl?.ProcessContentUpdate();
		}

		public override Size MaximumSize
        {
            get => base.MaximumSize;
            set
            {
                base.MaximumSize = value;
                // Resizes at once so the new bound takes effect without waiting for a layout pass.
                adjustSize();
            }
        }

        public override Size MinimumSize
        {
            get => base.MinimumSize;
            set
            {
                base.MinimumSize = value;
                adjustSize();
            }
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            // With unbounded dimensions, getPreviewControlPreferredSize can detect an
            // unconstrained request and leave it unchanged.
            proposedSize = LayoutUtils.ConvertZeroToUnbounded(proposedSize);
            Size groundSize = applySizeConstraints(proposedSize);
            groundSize = LayoutUtils.ConvertNegativeToZero(groundSize);

            // Only the area below the selector is fitted to the aspect ratio. Example: a 640×530
            // proposal with a 50-pixel selector sends 640×480 to the fitting, then adds the 50
            // back.
            groundSize.Height -= CameraSelectorHeight;
            groundSize = getPreviewControlPreferredSize(groundSize);
            groundSize.Height += CameraSelectorHeight;
            
            return applySizeConstraints(groundSize);
        }

        private IBaseRootPane RootPane => _graphicPane.RootPane;
		
		/// <summary>
		/// Does nothing without a preview. The editor is removed even when it was never added,
		/// because ShowCameraPreview may have skipped it.
		/// </summary>
		private void removePreviewControl()
		{
			if (_previewControl == null)
			{
				return;
			}

			_previewLayout.RemoveLayoutControl(_editor);
			_previewContainer.Controls.Remove(_editor);
			_previewLayout.RemoveLayoutControl(_previewControl);
			_previewContainer.Controls.Remove(_previewControl);
			// Unsubscribing stops a detached preview from raising PreviewSizeChanged or resizing
			// this control.
			_previewControl.SizeChanged -= previewControl_SizeChanged;
			_previewControl.VideoSourceSizeChanged -= preview_ratioChanged;
			_previewControl = null;
		}

		protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                // The pane is detached from Controls before it is disposed.
                Controls.Remove(_graphicPane);
                _graphicPane.Dispose();
            }
		}

		private void onTitleBoundsChanged(RectangleF area) => AreaChanged.Call(this, area);
        private void onTitleOpacityChanged(double opacity) => OpacityChanged.Call(this, opacity);
        private void onCameraSelected(string cameraName) => CameraSelected.Call(this, cameraName);

        private void previewControl_SizeChanged(object sender, EventArgs e) => PreviewSizeChanged.Call(this);
        private void preview_ratioChanged(object sender, EventArgs e) => updateAspectRatio();

        private void updateAspectRatio()
        {
	        // Without video data the previous ratio is kept, starting from the 4:3 default.
	        if (_previewControl?.VideoData == null)
            {
	            return;
            }
            _videoAspectRatio = _previewControl.GetAspectRatio(true);
            adjustSize();
        }

        /// <summary>
        /// In WinForms, PreferredSize calls GetPreferredSize with an empty proposal, which becomes
        /// unbounded, so the result depends on MaximumSize, MinimumSize and the aspect ratio.
        /// </summary>
        private void adjustSize() =>  Size = PreferredSize;

        private Size getPreviewControlPreferredSize(Size proposedSize)
        {
            // An unbounded request is returned as is rather than fitted to the aspect ratio.
            return proposedSize == LayoutUtils.MaxSize ? 
                proposedSize : VideoHelper.CorrectVideoSize(proposedSize, _videoAspectRatio);
        }

        private Size applySizeConstraints(Size proposedSize)
        {
            // The size is clamped to MaximumSize first and then raised to MinimumSize, so the
            // minimum wins when the two conflict.
            return LayoutUtils.UnionSizes(LayoutUtils.IntersectSizes(proposedSize, MaximumSize), MinimumSize);
        }

        /// <summary>
        /// Selector shown above the preview; its first value is taken as the camera name.
        /// </summary>
        private class CameraPropertyView : GroupComponentPropertyView
        {
	        public CameraPropertyView()
	        {
		        Caption = StringResources.Rules_Camera;
		        Label.SetStyle( new TextStyle { FontParams = Styles.Fonts.COLORED_LABEL_TEXT });
		        Label.MinimumSize = Size.Empty;
		        Label.AutoSize = true;

		        // The no-camera entry carries an empty string, which SelectedCamera and
		        // ShowCameraPreview treat as no selection.
		        EmptyItem = new DisplayNameValue<string>(StringResources.CameraAdapter_NoCameraText, "");

		        // Keeps the selector at least 500 pixels wide; its height is left free.
		        MinimumSize = new Size(500, 0);

		        var style = new Style()
			        .Set<ItemListView>(l =>
			        {
				        l.Image = "Button.ItemsBackgroundLight";
			        })
					.Set<ListItem>(item =>
			        {
				        // Checked items use the plain label font and unchecked items the colored
				        // one.
				        item.Panel.SetTextStyle(item.Panel.IsChecked ? Styles.Fonts.LABEL_TEXT : Styles.Fonts.COLORED_LABEL_TEXT);
			        });
		        SetStyle(style);
	        }

	        public event DataEventHandler<string> CameraSelected;

	        protected override void Create()
	        {
		        Padding = new Padding(8);
	        }

	        /// <summary>
	        /// CameraSelected fires only after the base handling finishes and only while the view
	        /// reports itself modified, passing the first value or null.
	        /// </summary>
	        protected override async Task OnModifiedChanged()
	        {
		        await base.OnModifiedChanged();
		        if (IsModified)
		        {
			        CameraSelected.Call(this, Value?.FirstOrDefault());
		        }
	        }
        }
        
        private readonly GraphicPane _graphicPane;
		private readonly SpringLayout _previewLayout;
		/// <summary>
		/// Null whenever no preview is shown; every use of it checks for null or returns early.
		/// </summary>
		private IVideoFrame _previewControl;

		private readonly TitlesView _editor;
        private readonly CameraPropertyView _cameraPropertyView;
		private readonly IWidget _previewContainer;
		/// <summary>
		/// 4:3 ratio used for sizing until a preview with video data supplies its own.
		/// </summary>
		private float _videoAspectRatio = 4/3.0f;
	}
}
