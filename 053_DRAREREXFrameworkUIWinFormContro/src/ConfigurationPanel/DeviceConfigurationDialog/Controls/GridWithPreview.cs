/*
 * Adds an optional video preview to the right of the properties group box, on top of the grid
 * layout. AddPreview accepts only a VideoPreview instance: it adds the preview as a child, hooks
 * its events and realigns, and RemovePreview takes it out again and realigns. After the base
 * layout, RealignControls caps the preview to the space left beside the group box. It then resizes
 * the preview to its device control plus the quality selector, calling OnPreviewSizeChanged only
 * when the size really differs. Subclasses react through the empty virtual hooks
 * OnPreviewSizeChanged and OnPreviewVideoStreamTypeChangeRequested.
 */
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.Controls
{
    public class GridWithPreview : GridControl, IGridWithPreview
    {
        #region Fields
        
        private IContainer components;
        
        #endregion

        protected VideoPreview Preview { get; set; }

        /// <summary>
        /// The width left to the right of the group box after one left padding on each side; for
        /// example, client width 1000, group box 489 and padding 10 give 1000 − 489 − 20 = 491. It
        /// reads BaseStyle, so callers must check that first.
        /// </summary>
        protected virtual int PreviewGroupBoxMaxWidth
        {
            get { return ClientSize.Width - PropertiesGroupBox.Width - 2 * BaseStyle.DefaultPaddingForDialogControls.Left; }
        }

        public GridWithPreview()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Any other IVideoPreview implementation, or null, leaves Preview null, and nothing is
        /// added or hooked.
        /// </summary>
        public virtual void AddPreview(IVideoPreview preview)
        {
            Preview = preview as VideoPreview;
            if (Preview == null)
                return;
            Controls.Add(Preview);
            Preview.VideoStreamTypeChangeRequested += preview_VideoStreamTypeChangeRequested;
            Preview.DevicePreview.PreviewSizeChanged += devicePreview_PreviewSizeChanged;
            // Placed to the right of the group box, at the top.
            PlaceControlOnTheMainPanel(Preview, PropertiesGroupBox, null);
            RealignControls();
        }

        public virtual void RemovePreview()
        {
            if (Preview != null)
            {
                Preview.DevicePreview.PreviewSizeChanged -= devicePreview_PreviewSizeChanged;
                Controls.Remove(Preview);
                Preview = null;
                RealignControls();
            }
        }

        protected override void RealignControls()
        {
            base.RealignControls();
            if (Preview == null) 
                return;
            SetPreviewGroupBoxSize();
        }

        protected virtual int PreviewGroupBoxMaxHeight
        {
            // The client height less 200 pixels; for example, client height 669 allows 469.
            get { return ClientSize.Height - 200; }
        }

        protected virtual void OnPreviewVideoStreamTypeChangeRequested()
        {}

        protected virtual void SetPreviewGroupBoxSize()
        {
            if (BaseStyle == null || Preview == null)
                return;

            // The cap for the device control leaves out the quality selector height, so the device
            // control plus the selector fits within the maximum height.
            var previewMaxSize = new System.Drawing.Size(PreviewGroupBoxMaxWidth, PreviewGroupBoxMaxHeight - Preview.QualitySelectorHeight);
            Preview.DevicePreview.Control.MaximumSize = previewMaxSize;

            // The preview takes the device control's size, already within the cap, plus the
            // selector strip below it.
            var newSize = new System.Drawing.Size(Preview.DevicePreview.Control.Width, Preview.DevicePreview.Control.Height + Preview.QualitySelectorHeight);
            // Compared before assigning, so the hook fires only on a real change.
            var sizeChanged = newSize != Preview.Size;
            Preview.Size = newSize;
            PlaceControlOnTheMainPanel(Preview, PropertiesGroupBox, null);
            if (sizeChanged)
                OnPreviewSizeChanged();
        }

        private void preview_VideoStreamTypeChangeRequested(object sender, EventArgs e)
        {
            OnPreviewVideoStreamTypeChangeRequested();
        }

        private void devicePreview_PreviewSizeChanged(object sender, EventArgs e)
        {
            // Ignored when no preview is attached.
            if(Preview == null)
                return;
            RealignControls();
        }

        protected virtual void OnPreviewSizeChanged()
        {
        }

        #region Methods - ControlHandling

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // GridWithPreview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "GridWithPreview";
            this.Size = new System.Drawing.Size(691, 669);
            this.ResumeLayout(false);
        }



        #endregion

    }
}
