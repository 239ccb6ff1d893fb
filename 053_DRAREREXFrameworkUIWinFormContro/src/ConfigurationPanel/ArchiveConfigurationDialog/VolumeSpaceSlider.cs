/*
 * Wraps a ColorSpaceBar in a themeable user control, passing through its value as the archive
 * percentage, its used-space and format-progress percentages, its colours and its ValueChanged
 * event. The archive segment image follows ArchiveState and is resolved by name through
 * ResourceManager whenever the state changes and whenever a skin is applied, so the image-name
 * properties need values before either of these happens.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    public class VolumeSpaceSlider : ThemeableUserControl
    {
        public enum EArchiveState
        {
            Unready,
            Ready,
            Error
        }
        /// <summary>
        /// Because the setter reloads the image only on a real change, an initial Unready gets its
        /// image only when OnSkinApplied runs.
        /// </summary>
        private EArchiveState _archiveState = EArchiveState.Unready;

        private IContainer components = null;
        private ColorSpaceBar.ColorSpaceBar _trackBar;

        public VolumeSpaceSlider()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Subscriptions go straight to the inner bar's event, with no wrapper in this control.
        /// </summary>
        public event EventHandler ValueChanged
        {
            add { _trackBar.ValueChanged += value; }
            remove { _trackBar.ValueChanged -= value; }
        }

        public byte ArchiveSpacePercent
        {
            // The getter narrows the bar's Value to a byte.
            get { return (byte)_trackBar.Value; }
            set { _trackBar.Value = value; }
        }

        public byte UsedSpacePercent
        {
            get { return _trackBar.UsedSpacePercent; }
            set { _trackBar.UsedSpacePercent = value; }
        }

        public byte FormatProgressPercent
        {
            get { return _trackBar.FormatProgressPercent; }
            set { _trackBar.FormatProgressPercent = value; }
        }

        public Color BorderColor
        {
            get { return _trackBar.BorderColor; }
            set { _trackBar.BorderColor = value; }
        }

        public string UsedSpaceImage { get; set; }
        public string ErrorArchiveSpaceImage { get; set; }
        public string UnreadyArchiveSpaceImage { get; set; }
        public string ReadyArchiveSpaceImage { get; set; }

        public Color FreeSpaceColor
        {
            get { return _trackBar.FreeSpaceColor; }
            set { _trackBar.FreeSpaceColor = value; }
        }

        public EArchiveState ArchiveState
        {
            get => _archiveState;
            set
            {
                // Assigning the current state again skips the image lookup.
                if (_archiveState != value)
                {
                    _archiveState = value;
                    setArchiveSpaceImageDependingOnReadyState();
                }
            }
        }

        #region Control implementation
        private void setArchiveSpaceImageDependingOnReadyState()
        {
            switch (ArchiveState)
            {
                case EArchiveState.Error:
                    _trackBar.ArchiveSpaceImage = ResourceManager.GetResource(ErrorArchiveSpaceImage);
                    break;
                case EArchiveState.Ready:
                    _trackBar.ArchiveSpaceImage = ResourceManager.GetResource(ReadyArchiveSpaceImage);
                    break;
                case EArchiveState.Unready:
                    _trackBar.ArchiveSpaceImage = ResourceManager.GetResource(UnreadyArchiveSpaceImage);
                    break;
            }
        }

        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();
            setArchiveSpaceImageDependingOnReadyState();
            _trackBar.UsedSpaceImage = ResourceManager.GetResource(UsedSpaceImage);
            // Format progress is drawn with the same image as a ready archive segment.
            _trackBar.FormatProgressImage = ResourceManager.GetResource(ReadyArchiveSpaceImage);
        }

        #endregion

        protected override void OnInvalidated(InvalidateEventArgs e)
        {
            base.OnInvalidated(e);
            // Invalidating this control also repaints the inner bar, so changes to its colours and
            // percentages made through this control become visible.
            _trackBar.Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the bar docked at the top, 21 pixels high, with the slider image from resources
        /// and a slider size equal to that image; auto-scaling is off, so the sizes stay in pixels.
        /// </summary>
        private void InitializeComponent()
        {
            _trackBar = new ColorSpaceBar.ColorSpaceBar();
            this.SuspendLayout();
            // 
            // _trackBar
            // 
            _trackBar.Dock = DockStyle.Top;
            _trackBar.Location = new System.Drawing.Point(0, 0);
            _trackBar.Margin = new Padding(0);
            _trackBar.Name = "_trackBar";
            _trackBar.RightToLeft = RightToLeft.No;
            _trackBar.Size = new System.Drawing.Size(150, 21);
            _trackBar.TabIndex = 0;
            _trackBar.SliderImage = Properties.Resources.ColorSpaceBarSlider;
            _trackBar.SliderSize = Properties.Resources.ColorSpaceBarSlider.Size;
            // 
            // VolumeSpaceSlider
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(_trackBar);
            this.Margin = new Padding(0);
            this.Name = "VolumeSpaceSlider";
            this.Size = new System.Drawing.Size(150, 21);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
