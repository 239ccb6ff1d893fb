/*
 * Edits a text event source: camera, title area and opacity are kept by a preview control from the
 * factory, and highlighted keywords by a keywords control. Events from both are unwrapped and
 * raised again as this control's own events. Whenever the preview size changes, RealignControls
 * runs, resizes the output group box around the preview, then stretches the keywords group box
 * over the remaining height beneath it.
 */
using static Norvivio.Bl.Primitive.KeyWords.Types;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.Controls
{
    /// <summary>
    /// Text event source control
    /// </summary>
    public class TextEventSourceControl : GridControl, ITextEventSourceControl
    {
        private IContainer components;
        private GroupBoxWithHeader _groupBoxAreaOutput;
        private GroupBoxWithHeader _keywordsGroupBox;
        private KeyWordsControl _keywordsControl;

        #region Private metods

        /// <summary>
        /// Room to the right of the properties box. For example, a client width of 771, properties
        /// width of 337 and left padding of 10 give 771 - 337 - 20 = 414.
        /// </summary>
        private int _previewGroupBoxMaxWidth
        {
            get
            {
                return ClientSize.Width - PropertiesGroupBox.Width - 2 * BaseStyle.DefaultPaddingForDialogControls.Left;
            }
        }

        /// <summary>
        /// Keeps 200 pixels at the bottom for the keywords group box. A client height of 592 leaves
        /// 392.
        /// </summary>
        private int _previewGroupBoxMaxHeight
        {
            get
            {
                return ClientSize.Height - 200;
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Text event source control
        /// </summary>
        public TextEventSourceControl(IUIControlsFactory controlsFactory, IFrameTimer frameTimer)
        {
            InitializeComponent();
            
            // Preview is a get-only property, so it can be assigned only here. Every accessor
            // below reads or writes it directly.
            Preview = controlsFactory.CreateTextSourcePreview(frameTimer);

            Preview.Control.BackColor = WinFormControlAppearanceSetter.Style.GridPrimaryBackColor;

            _groupBoxAreaOutput.InnerPanel.Controls.Add(Preview.Control);

            Preview.PreviewSizeChanged += preview_PreviewSizeChanged;
            // Each preview event is unwrapped to its Data payload and raised again through the
            // matching event of this control.
            Preview.AreaChanged += (sender, args) => onTitleBoundsChanged(args.Data);
            Preview.OpacityChanged += (sender, args) => onTitleOpacityChanged(args.Data);
            Preview.CameraSelected += (sender, args) => onCameraSelected(args.Data);

            // The event passes the keywords control's current Items, not the event arguments.
            _keywordsControl.KeyWordsChanged += (sender, args) => onKeyWordsChanged(_keywordsControl.Items);

            _groupBoxAreaOutput.Text = StringResources.TextEventSourceControl_AreaOutput;
            _keywordsGroupBox.Text = StringResources.TextEventSourceControl_WordHighLightingGroupBox;
        }

        #endregion

        #region ITextEventSourceControl implementations

        /// <summary>
        /// Preview
        /// </summary>
        public ITextSourcePreview Preview
        {
            get;
        }

        /// <summary>
        /// Camera
        /// </summary>
        public string Camera
        {
            // Camera, area and opacity have no backing field here. The preview holds the value, so
            // reads reflect what the user last chose there.
            get { return Preview.SelectedCamera; }
            set { Preview.SelectedCamera = value; }
        }

        /// <summary>
        /// Cameras
        /// </summary>
        public GroupComponentDataSource Cameras
        {
            set { Preview.SetCameraSelectorSource(value); }
        }

        /// <summary>
        /// Area
        /// </summary>
        public RectangleF Area
        {
            get { return Preview.Area; }
            set { Preview.Area = value; }
        }

        /// <summary>
        /// Opacity
        /// </summary>
        public double Opacity
        {
            get { return Preview.Opacity; }
            set { Preview.Opacity = value; }
        }

        /// <summary>
        /// Keywords
        /// </summary>
        public KeyWord[] Keywords
        {
            // The keyword list is held by the keywords control, and setting it replaces what that
            // control shows.
            get { return _keywordsControl.Items; }
            set { _keywordsControl.Items = value; }
        }

        /// <summary>
        /// Camera selected
        /// </summary>
        public event DataEventHandler<string> CameraSelected;

        /// <summary>
        /// Key word changed
        /// </summary>
        public event DataEventHandler<KeyWord[]> KeyWordsChanged;

        /// <summary>
        /// Title bounds changed
        /// </summary>
        public event DataEventHandler<RectangleF> TitlesBoundsChanged;

        /// <summary>
        /// Title opacity changed
        /// </summary>
        public event DataEventHandler<double> TitlesOpacityChanged;

        #endregion

        private void preview_PreviewSizeChanged(object sender, EventArgs e)
        {
            RealignControls();
        }

        private void onTitleBoundsChanged(RectangleF area)
        {
            // Raised through CallHelper with this control as the sender, so subscribers see this
            // control, not the preview.
            CallHelper.Call(this, TitlesBoundsChanged, area);
        }

        private void onTitleOpacityChanged(double opacity)
        {
            CallHelper.Call(this, TitlesOpacityChanged, opacity);
        }

        private void onCameraSelected(string cameraName)
        {
            CallHelper.Call(this, CameraSelected, cameraName);
        }

        private void onKeyWordsChanged(KeyWord[] keywords)
        {
            CallHelper.Call(this, KeyWordsChanged, keywords);
        }

        #region SelfAlignment
        /// <summary>
        /// SelfAlignment
        /// </summary>
        protected override void RealignControls()
        {
            // Layout is skipped while hidden. It runs again on the next realignment after the
            // control becomes visible.
            if (!Visible) { return; }

            base.RealignControls();

            // Настройка предпросмотра
            setPreviewGroupBoxSize();
        }

        /// <summary>
        /// Устанавливает размер группы превью
        /// </summary>
        private void setPreviewGroupBoxSize()
        {
            // The width limit and the keywords layout both read paddings from BaseStyle, so
            // nothing is laid out until a style exists.
            if(BaseStyle == null){ return; }

            var previewControl = Preview.Control;

            // The preview is capped to the free area, minus the group box header so that header
            // and preview together fit within _previewGroupBoxMaxHeight.
            previewControl.MaximumSize = new Size(
                _previewGroupBoxMaxWidth, 
                _previewGroupBoxMaxHeight - _groupBoxAreaOutput.HeaderHeight);

            var previewSize = previewControl.Size;
            var panelSize = _groupBoxAreaOutput.InnerPanel.Size;
            // The comparison is taken before resizing, because after it the panel already matches
            // the preview.
            var sizeChanged = previewSize != panelSize;
            // The group box grows or shrinks by the difference so its inner panel fits the
            // preview. A preview of 400x300 in a 397x780 panel gives a delta of (3, -480).
            var delta = previewSize - panelSize;
            _groupBoxAreaOutput.Size += delta;

            PlaceControlOnTheMainPanel(_groupBoxAreaOutput, PropertiesGroupBox, null);

            // The keywords box is moved only when the output box actually changed size.
            if(sizeChanged){ onPreviewSizeChanged(); }
        }

        private void onPreviewSizeChanged()
        {
            // Drawing is suspended so the intermediate move of the keywords box does not flicker.
            // ResumeDrawing at the end restores it.
            ControlHelper.SuspendDrawing(this);

            var oldBounds = _keywordsGroupBox.Bounds;

            // Same width as the output box, filling the height below it. A client height of 592,
            // output height of 300 and top padding of 10 leave 282.
            var size = new Size(_groupBoxAreaOutput.Width,
                ClientSize.Height - _groupBoxAreaOutput.Height - BaseStyle.DefaultPaddingForDialogControls.Top);
            
            PlaceControlOnTheMainPanel(
                _keywordsGroupBox, size, _keywordsGroupBox.Padding, PropertiesGroupBox, _groupBoxAreaOutput);

            var newBounds = _keywordsGroupBox.Bounds;
            
            // The union covers both the area the box left and the area it now occupies, so neither
            // keeps stale pixels.
            Invalidate(Rectangle.Union(oldBounds, newBounds), true);

            ControlHelper.ResumeDrawing(this, true);
        }
        #endregion

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer sizes and positions are only starting values, replaced by the realignment at
        /// run time. Each SetChildIndex call with index 0 moves a control to the front, so
        /// PropertiesGroupBox ends up topmost.
        /// </summary>
        private void InitializeComponent()
        {
            this._groupBoxAreaOutput = new GroupBoxWithHeader();
            this._keywordsGroupBox = new GroupBoxWithHeader();
            this._keywordsControl = new KeyWordsControl();
            this.SuspendLayout();
            // 
            // PropertiesGroupBox
            // 
            this.PropertiesGroupBox.InnerPanel.Size = new System.Drawing.Size(335, 361);
            this.PropertiesGroupBox.Location = new System.Drawing.Point(10, 10);
            this.PropertiesGroupBox.Size = new System.Drawing.Size(337, 363);
            // 
            // _groupBoxAreaOutput
            // 
            this._groupBoxAreaOutput.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._groupBoxAreaOutput.HeaderText = "[Text output area ]";
            this._groupBoxAreaOutput.HeaderTextFont = FontFactory.MakeShortSpaceFont(8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(1)));
            this._groupBoxAreaOutput.Location = new System.Drawing.Point(359, 10);
            this._groupBoxAreaOutput.Margin = new System.Windows.Forms.Padding(0);
            this._groupBoxAreaOutput.Name = "_groupBoxAreaOutput";
            this._groupBoxAreaOutput.Size = new System.Drawing.Size(400, 800);
            this._groupBoxAreaOutput.TabIndex = 1;
            this._groupBoxAreaOutput.InnerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // _keywordsGroupBox
            // 
            this._keywordsGroupBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._keywordsGroupBox.HeaderText = "[Word highlight]";
            this._keywordsGroupBox.HeaderTextFont = FontFactory.MakeShortSpaceFont(8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(1)));
            this._keywordsGroupBox.Location = new System.Drawing.Point(359, 472);
            this._keywordsGroupBox.Margin = new System.Windows.Forms.Padding(0);
            this._keywordsGroupBox.Name = "_keywordsGroupBox";
            this._keywordsGroupBox.Size = new System.Drawing.Size(400, 108);
            this._keywordsGroupBox.TabIndex = 4;
            // 
            // _keywordsGroupBox.InnerPanel
            // 
            this._keywordsGroupBox.InnerPanel.Controls.Add(this._keywordsControl);
            this._keywordsGroupBox.InnerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._keywordsGroupBox.InnerPanel.Location = new System.Drawing.Point(0, 0);
            this._keywordsGroupBox.InnerPanel.Name = "InnerPanel";
            this._keywordsGroupBox.InnerPanel.Size = new System.Drawing.Size(397, 88);
            this._keywordsGroupBox.InnerPanel.TabIndex = 0;
            // 
            // _keywordsControl
            // 
            this._keywordsControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._keywordsControl.Location = new System.Drawing.Point(0, 0);
            this._keywordsControl.Name = "_keywordsControl";
            this._keywordsControl.Size = new System.Drawing.Size(397, 88);
            this._keywordsControl.TabIndex = 0;
            // 
            // TextEventSourceControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this._groupBoxAreaOutput);
            this.Controls.Add(this._keywordsGroupBox);
            this.Name = "TextEventSourceControl";
            this.Size = new System.Drawing.Size(771, 592);
            this.Controls.SetChildIndex(this._keywordsGroupBox, 0);
            this.Controls.SetChildIndex(this._groupBoxAreaOutput, 0);
            this.Controls.SetChildIndex(this.PropertiesGroupBox, 0);
            this._keywordsGroupBox.InnerPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
