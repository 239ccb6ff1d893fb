/*
 * Combines a 0–100 track bar with a colour progress bar, so the user picks a share of disk space
 * while the disk's free space is shown. Moving the track bar raises its ValueChanged event. That
 * event pushes the value into the progress bar and also reaches subscribers of this control's
 * ValueChanged. The progress bar is painted by a DiskSpaceDrawer built from the free-space
 * percentage and two gradient colour sets. The drawer is rebuilt on construction, on Enabled
 * changes and when the free space is set, while the colour properties copy each change into the
 * current drawer and repaint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ColorProgressBar;

namespace DRAREREX.Framework.UI.WinFormControls.ArchiveCreationWizardView.DiskSpaceSlider
{
    public partial class DiskSpaceSlider : UserControl
    {
        /// <summary>
        /// Hold the gradients set through the colour properties; enableProgressBar and
        /// SetFreeSpaceOfDiskInPercent build each new drawer from them, so settings survive a
        /// drawer rebuild.
        /// </summary>
        private readonly DrawerColors _progressDrawerColors;
        private readonly DrawerColors _fillSpaceDrawerColors;
        /// <summary>
        /// Free-space share given to every DiskSpaceDrawer this control creates, kept so the drawer
        /// can be rebuilt later with the same value.
        /// </summary>
        private byte _freeSpaceOfDiskInPercent;

        /// <summary>
        /// Chains to the byte constructor with 0 free space, so a designer-created instance still
        /// gets its colour sets and a drawer.
        /// </summary>
        public DiskSpaceSlider()
            : this(0)
        {
            // This call is useful for default constructor call
        }


        /// <summary>
        /// Subscriptions go straight to the track bar, so handlers fire on each track-bar value
        /// change and receive the TrackBar, not this control, as sender.
        /// </summary>
        public event EventHandler ValueChanged
        {
            add
            {
                _trackBar.ValueChanged += value;
            }

            remove
            {
                _trackBar.ValueChanged -= value;
            }
        }

        public DiskSpaceSlider(byte freeSpaceOfDiskInPercent)
        {
            InitializeComponent();

            // The colour sets must exist before enableProgressBar, which reads them through the
            // colour properties.
            this._freeSpaceOfDiskInPercent = freeSpaceOfDiskInPercent;
            this._progressDrawerColors = new DrawerColors();
            this._fillSpaceDrawerColors = new DrawerColors();
            // Gives the progress bar a drawer before any colour property setter, which writes into
            // Drawer, can run.
            this.enableProgressBar(true);
            // Subscribed only after the drawer is in place, so every value change reaches a
            // configured progress bar.
            this._trackBar.ValueChanged += this.trackBar_ValueChanged;
        }

        private void enableProgressBar(Boolean value)
        {
            // When disabled, the progress gradient starts at the fill-space start colour instead
            // of the progress one; its end colour and direction stay unchanged.
            DrawerColors progressDrawerColors = new DrawerColors
                                                    {
                                                        GradientColorFrom =
                                                            value
                                                                ? ProgressAreaColorFrom
                                                                : FillSpaceAreaColorFrom,
                                                        GradientColorTo = ProgressAreaColorTo,
                                                        Gradient = ProgressAreaGradient
                                                    };

            DrawerColors fillSpaceDrawerColors = new DrawerColors
                                                     {
                                                         GradientColorFrom = FillSpaceAreaColorFrom,
                                                         GradientColorTo = FillSpaceAreaColorTo,
                                                         Gradient = FillSpaceAreaGradient
                                                     };

            // Replaces the drawer on each call; the drawer gets new DrawerColors objects, so later
            // edits reach it only through the property setters.
            this._progressBar.Drawer = new DiskSpaceDrawer(this._freeSpaceOfDiskInPercent,progressDrawerColors,fillSpaceDrawerColors);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            // Switches to the enabled or disabled colours and invalidates so the change shows at
            // once, before base raises EnabledChanged.
            this.enableProgressBar(Enabled);
            this._progressBar.Invalidate();

            base.OnEnabledChanged(e);
        }

        /// <summary>
        /// Range is 0 to 100 from the designer, so the byte cast loses nothing; TrackBar.Value
        /// throws ArgumentOutOfRangeException for a value above 100.
        /// </summary>
        public byte SelectedSpaceInPercent
        {
            get
            {
                return (byte)this._trackBar.Value;
            }
            set
            {
                this._trackBar.Value = value;
            }
        }

        #region DrawerColors

        [Category("DrawerColors")]
        [Description("Starting point of the active area linear gradient")]
        public Color ProgressAreaColorFrom
        {
            get
            {
                return _progressDrawerColors.GradientColorFrom;
            }
            set
            {
                // Each colour setter updates the stored value and the current drawer, then
                // invalidates; setting Red here repaints the active area's gradient start in Red
                // at once.
                _progressDrawerColors.GradientColorFrom = value;
                this._progressBar.Drawer.ProgressAreaColor.GradientColorFrom = this._progressDrawerColors.GradientColorFrom;
                this._progressBar.Invalidate();
            }
        }

        [Category("DrawerColors")]
        [Description("Endpoint of the active area linear gradient")]
        public Color ProgressAreaColorTo
        {
            get
            {
                return _progressDrawerColors.GradientColorTo;
            }
            set
            {
                _progressDrawerColors.GradientColorTo = value;
                this._progressBar.Drawer.ProgressAreaColor.GradientColorTo = this._progressDrawerColors.GradientColorTo;
                this._progressBar.Invalidate();
            }
        }

        [Category("DrawerColors")]
        [Description("Orientation of the active area gradient")]
        public LinearGradientMode ProgressAreaGradient
        {
            get
            {
                return _progressDrawerColors.Gradient;
            }
            set
            {
                _progressDrawerColors.Gradient = value;
                this._progressBar.Drawer.ProgressAreaColor.Gradient = this._progressDrawerColors.Gradient;
                this._progressBar.Invalidate();
            }
        }

        [Category("DrawerColors")]
        [Description("Starting point of the fill space area linear gradient")]
        public Color FillSpaceAreaColorFrom
        {
            get
            {
                return this._fillSpaceDrawerColors.GradientColorFrom;
            }
            set
            {
                _fillSpaceDrawerColors.GradientColorFrom = value;
                this._progressBar.Drawer.FillSpaceAreaColor.GradientColorFrom = this._fillSpaceDrawerColors.GradientColorFrom;
                this._progressBar.Invalidate();
            }
        }

        [Category("DrawerColors")]
        [Description("Endpoint of the fill space area linear gradient")]
        public Color FillSpaceAreaColorTo
        {
            get
            {
                return this._fillSpaceDrawerColors.GradientColorTo;
            }
            set
            {
                this._fillSpaceDrawerColors.GradientColorTo = value;
                this._progressBar.Drawer.FillSpaceAreaColor.GradientColorTo = this._fillSpaceDrawerColors.GradientColorTo;
                this._progressBar.Invalidate();
            }
        }

        [Category("DrawerColors")]
        [Description("Orientation of the fill space area gradient")]
        public LinearGradientMode FillSpaceAreaGradient
        {
            get
            {
                return this._fillSpaceDrawerColors.Gradient;
            }
            set
            {
                _fillSpaceDrawerColors.Gradient = value;
                this._progressBar.Drawer.FillSpaceAreaColor.Gradient = this._fillSpaceDrawerColors.Gradient;
                this._progressBar.Invalidate();
            }
        }

        #endregion

        public void SetFreeSpaceOfDiskInPercent(byte freeSpaceOfDiskInPercent)
        {
            this._freeSpaceOfDiskInPercent = freeSpaceOfDiskInPercent;
            // The progress start colour is taken from ProgressAreaColorFrom whatever Enabled is,
            // and the fill-space field object itself is handed to the new drawer; no Invalidate
            // follows.
            this._progressBar.Drawer = new DiskSpaceDrawer(freeSpaceOfDiskInPercent, new DrawerColors
                                                                                         {
                                                                                             GradientColorFrom = ProgressAreaColorFrom,
                                                                                             GradientColorTo = ProgressAreaColorTo,
                                                                                             Gradient = ProgressAreaGradient
                                                                                         }, 
                                                                                         this._fillSpaceDrawerColors);
        }

        private void trackBar_ValueChanged(object sender, EventArgs e)
        {
            // Mirrors the track bar into the progress bar; dragging to 40 calls SetValue(40), and
            // the 0–100 range keeps the byte cast exact.
            this._progressBar.SetValue((byte) this._trackBar.Value);
        }
    }
}
