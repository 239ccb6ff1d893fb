/*
 * Presents a fixed-size modal dialog where the user picks disk space for an archive. Each disk
 * supplied by the caller gets one DiskSpaceSelector, which is stacked in a scrolling panel through
 * ControlsVerticalBinder and also kept in _diskInformations. Apply is enabled only while some
 * selected disk has a positive archive size or is raw, and this is re-checked on every add, clear
 * and selector change. The buttons and the closing form do no work themselves: they raise
 * CreationCompleted, DiskManagmentUtilityLaunched and ViewClosing for a subscriber, which may call
 * RefreshDiskInformation to rebuild the list or HideDialog to close with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using System.Linq;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls.ArchiveCreationWizardView.DiskSpaceSelector;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog;

namespace DRAREREX.Framework.UI.WinFormControls.ArchiveCreationWizardView
{
    public class ArchiveCreationWizardView : Form, IArchiveCreationWizardView
    {
        #region Public section
         public event EventHandler CreationCompleted;

        public event EventHandler DiskManagmentUtilityLaunched;

        public event EventHandler<FormClosingEventArgs> ViewClosing;

        /// <summary>
        /// The list must exist before setAccessibilityOfApplyButton reads it, and
        /// InitializeComponent must run before the button and _controlContainer are used. Because
        /// the list is still empty at that point, Apply starts disabled.
        /// </summary>
        public ArchiveCreationWizardView(IWinFormControlAppearanceSetter appearanceSetter)
        {
            appearanceSetter.ArgumentNotNull("appearanceSetter");
            _diskInformations = new List<DiskSpaceSelector.DiskSpaceSelector>();
            InitializeComponent();
            setAccessibilityOfApplyButton();
            setLocalization();
            _controlsBinder = new ControlsVerticalBinder(_controlContainer);
            appearanceSetter.SetAppearance(this);
        }

        /// <summary>
        /// The header font and brush used by pictureTitle_Paint are made here, once the control is
        /// created, so they are null before then; Dispose checks for null for that reason.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            _headerInfoFont = new Font(Font.FontFamily, 12, FontStyle.Regular);
            _headerInfoBrush = new SolidBrush(Color.Black);
        }
        public  void AddNewSpaceSelector(IDiskInformation diskInformation)
        {
            var spaceSelectorControl = new DiskSpaceSelector.DiskSpaceSelector(diskInformation);
            _controlsBinder.AddControlToContainer(spaceSelectorControl);
            _diskInformations.Add(spaceSelectorControl);
            // Apply is re-evaluated when a selector is added and again whenever a selector raises
            // ValueChanged.
            spaceSelectorControl.ValueChanged += newSpaceSelector_ValueChanged;
            setAccessibilityOfApplyButton();
        }

        /// <summary>
        /// Only an explicit Yes counts as consent; No, Cancel or closing the warning dialog in any
        /// other way returns false.
        /// </summary>
        public bool AskUserConfirmationForFormattingDrives(string warningMessage)
        {
            var attentionFormattingArchiveVolumes = new AttentionFormattingArchiveVolumes(warningMessage, true);
            return attentionFormattingArchiveVolumes.ShowDialog() == DialogResult.Yes;
        }

        /// <summary>
        /// Setting DialogResult on a form shown modally closes it, so ShowDialog returns OK; the
        /// close goes through FormClosing and therefore also raises ViewClosing.
        /// </summary>
        public void HideDialog()
        {
            DialogResult = DialogResult.OK;
        }

        public void RefreshDiskInformation(IEnumerable<IArchiveStoragePartCreator> partCreators)
        {
            // Visible also reads false while the form itself is not shown, so a call made before
            // the dialog is displayed does nothing. The panel is hidden during a refresh, so a
            // nested call arriving through DoEvents also returns here.
            if(!_controlContainer.Visible)
            {
                return;
            }

            _controlContainer.Visible = false;
            UseWaitCursor = true;
            // Pumps pending messages so the hidden panel and the wait cursor take effect before
            // the rebuild starts.
            Application.DoEvents();
            clearDiskInformations();
            loadDiskInformation(partCreators);
            UseWaitCursor = false;
            _controlContainer.Visible = true;
        }

        #endregion

        private void setLocalization()
        {
            _applyButton.Text = StringResources.Global_Apply;
            _cancelButton.Text = StringResources.Global_Cancel;
            _diskManagerButton.Text = StringResources.ArchiveConfigurationDialog_DiskManagementButtonTitle;
            _specialInfoLabel.Text = StringResources.ArchiveCreationWizardView_RecommendateUseWholeDisk;
            Text = StringResources.ArchiveCreationWizardView_Text;
        }

        private void onCreationCompleted()
        {
            EventHandler creationCompleted = CreationCompleted;
            if(creationCompleted != null)
            {
                creationCompleted(this, EventArgs.Empty);
            }
        }

        private void onDiskManagmentUtilityLaunched()
        {
            EventHandler diskManagmentUtilityLaunched = DiskManagmentUtilityLaunched;
            if(diskManagmentUtilityLaunched != null)
            {
                diskManagmentUtilityLaunched(this, EventArgs.Empty);
            }
        }

        private void newSpaceSelector_ValueChanged(object sender, EventArgs e)
        {
            setAccessibilityOfApplyButton();
        }

        private void setAccessibilityOfApplyButton()
        {
            // Example: selector A is selected with size 0 and is not raw, and selector B is not
            // selected, so Any is false and Apply is disabled. Selecting B when it is raw makes
            // Any true, even at size 0.
            _applyButton.Enabled = _diskInformations.Any(
                selector => selector.DiskInformation.SelectedForArchiveCreation
                    && (selector.DiskInformation.ArchiveSizeInBytes > 0
                    || selector.DiskInformation.IsRawDisk));
        }

        /// <summary>
        /// Apply does not close the form; closing is left to a subscriber calling HideDialog.
        /// </summary>
        private void applyButton_Click(object sender, EventArgs e)
        {
            onCreationCompleted();
        }

        private void pictureTitle_Paint(object sender, PaintEventArgs e)
        {
            if(DesignMode)
            {
                return;
            }

            var stringFormat = new StringFormat
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center
            };

            // The text box starts 90 pixels right of the picture's left edge and is 200 pixels
            // narrower. With the designer width of 654, it spans x 90 to 544, so the title is
            // centered within those 454 pixels rather than over the whole image.
            var drawingRectangle = new RectangleF
            (
                _pictureTitle.Left + 90,
                _pictureTitle.Top,
                _pictureTitle.Width - 200,
                _pictureTitle.Height
            );

            var text = StringResources.ArchiveCreationWizardView_Titel;

            e.Graphics.DrawString(
                text,
                _headerInfoFont,
                _headerInfoBrush,
                drawingRectangle,
                stringFormat
            );
        }

        /// <summary>
        /// Handlers are detached before each selector is disposed, so none can call back into
        /// setAccessibilityOfApplyButton. The list and the panel are both emptied so they stay in
        /// step, and Apply ends disabled because the list is empty.
        /// </summary>
        private void clearDiskInformations()
        {
            foreach (var partCreationView in _diskInformations)
            {
                partCreationView.ValueChanged -= newSpaceSelector_ValueChanged;
                partCreationView.Dispose();
            }
            _diskInformations.Clear();
            _controlsBinder.ClearContainer();
            setAccessibilityOfApplyButton();

        }

        private void loadDiskInformation(IEnumerable<IArchiveStoragePartCreator> partCreators)
        {
            foreach (var partCreator in partCreators)
            {
                AddNewSpaceSelector(partCreator.DiskInformation);
            }
        }

        private void diskManagerButton_Click(object sender, EventArgs e)
        {
            onDiskManagmentUtilityLaunched();
        }

        private void ArchiveCreationWizardView_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The original arguments are passed on, so a subscriber that sets Cancel keeps the
            // form open.
            var handler = ViewClosing;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                if(_headerInfoFont != null)
                {
                    _headerInfoFont.Dispose();
                }
                if(_headerInfoBrush != null)
                {
                    _headerInfoBrush.Dispose();
                }
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArchiveCreationWizardView));
            this._controlContainer = new System.Windows.Forms.Panel();
            this._applyButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this._panelButtoms = new System.Windows.Forms.Panel();
            this._diskManagerButton = new System.Windows.Forms.Button();
            this._pictureTitle = new System.Windows.Forms.PictureBox();
            this._layoutPanelButton = new System.Windows.Forms.TableLayoutPanel();
            this._layoutPanelError = new System.Windows.Forms.TableLayoutPanel();
            this._specialInfoLabel = new WinFormControls.Label3D(this.components);
            this._panelButtoms.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pictureTitle)).BeginInit();
            this._layoutPanelButton.SuspendLayout();
            this._layoutPanelError.SuspendLayout();
            this.SuspendLayout();
            // 
            // _controlContainer
            // 
            this._controlContainer.AutoScroll = true;
            this._controlContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlContainer.Location = new System.Drawing.Point(0, 76);
            this._controlContainer.Margin = new System.Windows.Forms.Padding(0);
            this._controlContainer.Name = "_controlContainer";
            this._controlContainer.Padding = new System.Windows.Forms.Padding(1, 1, 0, 0);
            this._controlContainer.Size = new System.Drawing.Size(654, 365);
            this._controlContainer.TabIndex = 3;
            // 
            // _applyButton
            // 
            this._applyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._applyButton.Location = new System.Drawing.Point(414, 15);
            this._applyButton.Name = "_applyButton";
            this._applyButton.Size = new System.Drawing.Size(106, 23);
            this._applyButton.TabIndex = 0;
            this._applyButton.Text = "[apply]";
            this._applyButton.UseVisualStyleBackColor = true;
            this._applyButton.Click += new System.EventHandler(this.applyButton_Click);
            // 
            // _cancelButton
            // 
            this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Location = new System.Drawing.Point(526, 15);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(106, 23);
            this._cancelButton.TabIndex = 1;
            this._cancelButton.Text = "[cancel]";
            this._cancelButton.UseVisualStyleBackColor = true;
            // 
            // _panelButtoms
            // 
            this._panelButtoms.Controls.Add(this._diskManagerButton);
            this._panelButtoms.Controls.Add(this._cancelButton);
            this._panelButtoms.Controls.Add(this._applyButton);
            this._panelButtoms.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panelButtoms.Location = new System.Drawing.Point(3, 2);
            this._panelButtoms.Margin = new System.Windows.Forms.Padding(0);
            this._panelButtoms.Name = "_panelButtoms";
            this._panelButtoms.Size = new System.Drawing.Size(649, 52);
            this._panelButtoms.TabIndex = 6;
            // 
            // _diskManagerButton
            // 
            this._diskManagerButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._diskManagerButton.Location = new System.Drawing.Point(46, 15);
            this._diskManagerButton.Name = "_diskManagerButton";
            this._diskManagerButton.Size = new System.Drawing.Size(165, 23);
            this._diskManagerButton.TabIndex = 2;
            this._diskManagerButton.Text = "[disk manager]";
            this._diskManagerButton.UseVisualStyleBackColor = true;
            this._diskManagerButton.Click += new System.EventHandler(this.diskManagerButton_Click);
            // 
            // _pictureTitle
            // 
            this._pictureTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this._pictureTitle.Image = global::DRAREREX.Framework.UI.WinFormControls.Properties.Resources._pictureTitle_Archive;
            this._pictureTitle.Location = new System.Drawing.Point(0, 0);
            this._pictureTitle.Name = "_pictureTitle";
            this._pictureTitle.Size = new System.Drawing.Size(654, 76);
            this._pictureTitle.TabIndex = 7;
            this._pictureTitle.TabStop = false;
            this._pictureTitle.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureTitle_Paint);
            // 
            // _layoutPanelButton
            // 
            this._layoutPanelButton.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Inset;
            this._layoutPanelButton.ColumnCount = 1;
            this._layoutPanelButton.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._layoutPanelButton.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._layoutPanelButton.Controls.Add(this._panelButtoms, 0, 0);
            this._layoutPanelButton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._layoutPanelButton.Location = new System.Drawing.Point(0, 485);
            this._layoutPanelButton.Name = "_layoutPanelButton";
            this._layoutPanelButton.Padding = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this._layoutPanelButton.RowCount = 1;
            this._layoutPanelButton.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._layoutPanelButton.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._layoutPanelButton.Size = new System.Drawing.Size(654, 56);
            this._layoutPanelButton.TabIndex = 9;
            // 
            // _layoutPanelError
            // 
            this._layoutPanelError.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_layoutPanelError.BackgroundImage")));
            this._layoutPanelError.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Inset;
            this._layoutPanelError.ColumnCount = 1;
            this._layoutPanelError.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._layoutPanelError.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._layoutPanelError.Controls.Add(this._specialInfoLabel, 0, 0);
            this._layoutPanelError.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._layoutPanelError.Location = new System.Drawing.Point(0, 441);
            this._layoutPanelError.Name = "_layoutPanelError";
            this._layoutPanelError.Padding = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this._layoutPanelError.RowCount = 1;
            this._layoutPanelError.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._layoutPanelError.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._layoutPanelError.Size = new System.Drawing.Size(654, 44);
            this._layoutPanelError.TabIndex = 15;
            // 
            // _specialInfoLabel
            // 
            this._specialInfoLabel.BackColor = System.Drawing.Color.Transparent;
            this._specialInfoLabel.ColorFrom = System.Drawing.Color.WhiteSmoke;
            this._specialInfoLabel.ColorTo = System.Drawing.Color.FromArgb(((int)(((byte)(136)))), ((int)(((byte)(141)))), ((int)(((byte)(153)))));
            this._specialInfoLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._specialInfoLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this._specialInfoLabel.Location = new System.Drawing.Point(3, 2);
            this._specialInfoLabel.Margin = new System.Windows.Forms.Padding(0);
            this._specialInfoLabel.Name = "_specialInfoLabel";
            this._specialInfoLabel.Size = new System.Drawing.Size(649, 40);
            this._specialInfoLabel.TabIndex = 3;
            this._specialInfoLabel.Text = "[it is strongly recommended to use full partition instead of a file.]";
            this._specialInfoLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ArchiveCreationWizardView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this._cancelButton;
            this.ClientSize = new System.Drawing.Size(654, 541);
            this.ControlBox = false;
            this.Controls.Add(this._controlContainer);
            this.Controls.Add(this._layoutPanelError);
            this.Controls.Add(this._pictureTitle);
            this.Controls.Add(this._layoutPanelButton);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimumSize = new System.Drawing.Size(627, 541);
            this.Name = "ArchiveCreationWizardView";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[ArchiveCreationWizardView]";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ArchiveCreationWizardView_FormClosing);
            this._panelButtoms.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._pictureTitle)).EndInit();
            this._layoutPanelButton.ResumeLayout(false);
            this._layoutPanelError.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        

        /// <summary>
        /// Forwards to Form.ShowDialog. The result is OK after HideDialog, or Cancel from the
        /// cancel button, which is also the form's CancelButton and so answers Escape.
        /// </summary>
        DialogResult IArchiveCreationWizardView.ShowDialog()
        {
            return ShowDialog();
        }
        #endregion

        private readonly ControlsVerticalBinder _controlsBinder;

        private Font _headerInfoFont;
        private SolidBrush _headerInfoBrush;
        /// <summary>
        /// Holds the same selector instances that sit in _controlContainer, in the order they were
        /// added, so Apply can be computed and handlers detached without walking the panel's
        /// controls.
        /// </summary>
        private readonly List<DiskSpaceSelector.DiskSpaceSelector> _diskInformations;

        private IContainer components;
        private Panel _controlContainer;
        private System.Windows.Forms.Button _applyButton;
        private System.Windows.Forms.Button _cancelButton;
        private Panel _panelButtoms;
        private PictureBox _pictureTitle;
        private System.Windows.Forms.Button _diskManagerButton;
        private TableLayoutPanel _layoutPanelButton;
        private TableLayoutPanel _layoutPanelError;
        private Label3D _specialInfoLabel;
    }
}
