/*
 * Shows and edits one archive cloud volume (IArchiveCloudVolume) as a bordered card: a caption row
 * with a remove button, an underline, a property grid, a row of extra controls and a validation
 * summary, all stacked in one single-column table. OnSkinApplied builds and styles the controls.
 * SetBindings fills them from DataSource and picks which extra rows exist: a test-connection
 * button while the volume is being created, or the encrypt, read-only and status rows for an
 * existing volume. After that, updateStateOfControl syncs the controls from the volume and
 * subscribeToEvents wires control events to volume writes and volume PropertyChanged to control
 * updates. Volume state, failover mode and the removing and formatting flags decide the status
 * text and the card's back color.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.UI.WinFormControls.Button;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    public class ArchiveCloudVolumeEditor : BaseObjectEditor<IArchiveCloudVolume>
    {
        /// <summary>
        /// One-pixel strip docked under the caption; its color follows BorderColor.
        /// </summary>
        private readonly Control _captionUnderline;
        private readonly Label _captionLabel;

        private readonly TableLayoutPanel _mainLayoutPanel;
        private readonly TableLayoutPanel _captionLayoutPanel;
        private readonly ConfigurationPropertyGrid _propertyGrid;
        /// <summary>
        /// Registered on the property grid's site as IPropertyValueUIService, so the grid can draw
        /// the error and modified icons next to property values.
        /// </summary>
        private readonly PropertyValueStatusService _propertyValueStatusService;
        private readonly SimpleImageButton _removeButton;
        private readonly System.Windows.Forms.Button _testConnectionButton;
        private readonly Label _statusLabel;
        private readonly CheckBox _readOnlyCheckBox;
        private readonly CheckBox _shouldEncryptCheckBox;
        private readonly ValidationSummaryPanel _validationSummaryPanel;

        /// <summary>
        /// Current state of the bound volume, or Closed when there is no DataSource or no state;
        /// with no state the card therefore shows the unloaded text and ErrorBackColor.
        /// </summary>
        private Norvivio.Bl.Archive.VolumeState.Types.EState _volumeState
        {
            get { return DataSource?.Unit.State?.State ?? Norvivio.Bl.Archive.VolumeState.Types.EState.Closed; }
        }

        private bool _isEncrypted
        {
            get { return DataSource?.Unit.State?.IsEncrypted ?? false; }
        }

        /// <summary>
        /// Progress value shown as a percentage in the Ready, Format, Open and Maintenance status
        /// texts; 0 when no state is known.
        /// </summary>
        private uint _stateProgress
        {
            get { return DataSource?.Unit.State?.Progress ?? 0; }
        }

        /// <summary>
        /// Only creates the child controls; layout, styling and the encrypt checkbox's
        /// CheckedChanged handler are set up later in initialize, which OnSkinApplied calls.
        /// </summary>
        public ArchiveCloudVolumeEditor()
        {
            _captionLabel = new Label();
            _captionUnderline = new Control();
            _captionLayoutPanel = new NonFlickerTableLayoutPanel();
            _mainLayoutPanel = new NonFlickerTableLayoutPanel();
            _propertyGrid = new ConfigurationPropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false };
            _propertyGrid.PropertySort = PropertySort.NoSort;
            _propertyValueStatusService = new PropertyValueStatusService();

            _removeButton = new SimpleImageButton("{17434214-41EE-4B64-AC0D-BB7D43F00C5F}");

            _testConnectionButton = new System.Windows.Forms.Button();
            _readOnlyCheckBox = new CheckBox();
            _shouldEncryptCheckBox = new CheckBox();
            _statusLabel = new Label();
            _validationSummaryPanel = new ValidationSummaryPanel { AutoSize = true };
        }

        public Font BoldLabelFont { get; set; }

        /// <summary>
        /// ReadyBackColor, UnreadyBackColor, FailoverBackColor and ErrorBackColor are the four card
        /// backgrounds setBackColor chooses between.
        /// </summary>
        public Color ReadyBackColor { get; set; }

        public Color UnreadyBackColor { get; set; }

        public Color FailoverBackColor { get; set; }

        public Color ErrorBackColor { get; set; }

        public string PropertyErrorStatusImage { get; set; }

        public Color BorderColor { get; set; }

        public string ActionButtonImage { get; set; }

        /// <summary>
        /// Suspends layout on the nested panels and on the editor itself, so a batch of changes is
        /// laid out once when EndInit resumes them in the same order.
        /// </summary>
        public override void BeginInit()
        {
            base.BeginInit();
            _captionLayoutPanel.SuspendLayout();
            _mainLayoutPanel.SuspendLayout();
            _validationSummaryPanel.SuspendLayout();
            SuspendLayout();
        }

        /// <summary>
        /// Resumes layout before calling base.EndInit, the reverse of BeginInit, which calls the
        /// base first.
        /// </summary>
        public override void EndInit()
        {
            _captionLayoutPanel.ResumeLayout();
            _mainLayoutPanel.ResumeLayout();
            _validationSummaryPanel.ResumeLayout();
            ResumeLayout();
            base.EndInit();
        }

        /// <summary>
        /// Detaches handlers before the base unbinds. unsubscribeFromEvents skips the volume
        /// handler when DataSource is null, so this is harmless when nothing is bound.
        /// </summary>
        public override void Unbind()
        {
            unsubscribeFromEvents();
            base.Unbind();
        }

        /// <summary>
        /// Runs the steps in order: caption and grid from DataSource, then the extra rows, then
        /// updateStateOfControl, then subscribeToEvents. Because events are wired last, setting the
        /// read-only checkbox during the initial sync does not write back into the volume.
        /// </summary>
        protected override void SetBindings()
        {
            base.SetBindings();

            _captionLabel.Text = DataSource.Name;
            _propertyGrid.SelectedObject = DataSource;
            _propertyGrid.ExpandAllGridItems();
            _propertyGrid.AdjustFullHeight();

            // Row 3 holds either the test-connection button (new volume) or the encrypt checkbox
            // (existing volume), never both, because only one branch runs.
            if (DataSource.IsCreating)
            {
                _mainLayoutPanel.Controls.Add(_testConnectionButton, 0, 3);
            }
            else
            {
                SetEncryptCheckBoxVisibility();
                _mainLayoutPanel.Controls.Add(_readOnlyCheckBox, 0, 4);
                _mainLayoutPanel.Controls.Add(_statusLabel, 0, 5);
            }

            updateStateOfControl();
            subscribeToEvents();
        }


        /// <summary>
        /// Adds the encrypt checkbox only when the volume is not already encrypted and
        /// EncryptionAllowed returns true; otherwise row 3 stays empty for an existing volume.
        /// </summary>
        private void SetEncryptCheckBoxVisibility()
        {
            if (!_isEncrypted && DataSource.EncryptionAllowed())
            {
                _mainLayoutPanel.Controls.Add(_shouldEncryptCheckBox, 0, 3);
            }
        }

        /// <summary>
        /// Builds the fixed layout. The main table has seven auto-sized rows: 0 caption, 1
        /// underline, 2 property grid, 3 test-connection or encrypt, 4 read-only, 5 status, 6
        /// validation summary. Rows 3 to 5 are filled later by SetBindings.
        /// </summary>
        private void initialize()
        {
            BorderColor = WinFormControlAppearanceSetter.Style.BorderColor;

            _propertyValueStatusService.ErrorIcon = WinFormControlAppearanceSetter.Style.PropertyErrorStatusImage;
            _propertyValueStatusService.ModifiedIcon = WinFormControlAppearanceSetter.Style.PropertyModifiedStatusImage;

            // The site carries the status service to the grid, so the service must be added before
            // the site is assigned.
            var propertyGridSite = new PropertyGridSite(string.Empty, _propertyGrid);
            propertyGridSite.AddService<System.Drawing.Design.IPropertyValueUIService>(_propertyValueStatusService);
            _propertyGrid.Site = propertyGridSite;

            _statusLabel.Dock = DockStyle.Top;
            _statusLabel.Name = "_statusLabel";
            _statusLabel.Margin = new Padding(3, 3, 0, 5);
            _statusLabel.TextAlign = ContentAlignment.MiddleLeft;
            // Caps the status label at 330 by 200 pixels so long status text wraps instead of
            // widening the card.
            _statusLabel.MaximumSize = new Size(330, 200);

            _captionLabel.AutoSize = true;
            _captionLabel.BackColor = Color.Transparent;
            _captionLabel.Margin = new Padding(0, 2, 0, 0);
            _captionLabel.Name = "_totalSpaceLabel";
            _captionLabel.TextAlign = ContentAlignment.TopLeft;

            _captionLayoutPanel.AutoSize = true;
            // Three columns: column 0 is auto-sized and holds no control here, column 1 takes all
            // spare width for the caption, and column 2 keeps the remove button at the right edge.
            _captionLayoutPanel.ColumnCount = 3;
            _captionLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _captionLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _captionLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _captionLayoutPanel.Controls.Add(_captionLabel, 1, 0);
            _captionLayoutPanel.Controls.Add(_removeButton, 2, 0);
            _captionLayoutPanel.Dock = DockStyle.Top;
            _captionLayoutPanel.Location = new Point(0, 0);
            _captionLayoutPanel.Margin = new Padding(0);
            _captionLayoutPanel.Name = "CaptionLayoutPanel";
            _captionLayoutPanel.RowCount = 1;
            _captionLayoutPanel.RowStyles.Add(new RowStyle());
            _captionLayoutPanel.Size = new Size(372, 20);
            _captionLayoutPanel.TabIndex = 0;

            _captionUnderline.BackColor = BorderColor;
            _captionUnderline.Dock = DockStyle.Top;
            _captionUnderline.Margin = new Padding(3, 2, 3, 1);
            _captionUnderline.Name = "_captionUnderline";
            _captionUnderline.Size = new Size(372, 1);

            _removeButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _removeButton.Margin = new Padding(0, 0, 7, 0);

            _testConnectionButton.Location = new Point(3, 3);
            _testConnectionButton.Name = "_testConnectionButton";
            _testConnectionButton.Size = new Size(200, 23);
            _testConnectionButton.Dock = DockStyle.Top;
            _testConnectionButton.TabIndex = 0;
            _testConnectionButton.Text = StringResources.LdapSettingsPanel_TestConnection;
            _testConnectionButton.UseVisualStyleBackColor = true;

            _readOnlyCheckBox.BackColor = Color.Transparent;
            _readOnlyCheckBox.CheckAlign = ContentAlignment.MiddleLeft;
            _readOnlyCheckBox.Margin = new Padding(6, 3, 0, 3);
            _readOnlyCheckBox.Name = "_readOnlyCheckBox";
            _readOnlyCheckBox.UseVisualStyleBackColor = true;
            _readOnlyCheckBox.Text = StringResources.ArchiveVolumeEditor_ReadOnly;
            _readOnlyCheckBox.AutoSize = true;

            _shouldEncryptCheckBox.BackColor = Color.Transparent;
            _shouldEncryptCheckBox.CheckAlign = ContentAlignment.MiddleLeft;
            _shouldEncryptCheckBox.Margin = new Padding(6, 3, 0, 3);
            _shouldEncryptCheckBox.Name = "_shouldEncryptCheckBox";
            _shouldEncryptCheckBox.UseVisualStyleBackColor = true;
            _shouldEncryptCheckBox.Text = StringResources.Global_Encrypt;
            _shouldEncryptCheckBox.AutoSize = true;
            // Wired here rather than in subscribeToEvents, so it stays attached across data source
            // changes. It also fires when updateStateOfControl or the AesKeyHex handler set
            // Checked.
            _shouldEncryptCheckBox.CheckedChanged += shouldEncryptCheckBox_CheckedChanged;

            _validationSummaryPanel.Size = Size.Empty;
            _validationSummaryPanel.Margin = Padding.Empty;
            _validationSummaryPanel.Padding = Padding.Empty;
            _validationSummaryPanel.Dock = DockStyle.Top;
            // Hidden at first; the validation summary panel keeps an empty size until there are
            // messages to show.
            _validationSummaryPanel.Visible = false;

            _mainLayoutPanel.AutoSize = true;
            _mainLayoutPanel.Padding = new Padding(1, 5, 1, 1);
            _mainLayoutPanel.ColumnCount = 1;
            _mainLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _mainLayoutPanel.Margin = new Padding(0);
            _mainLayoutPanel.Name = "MainLayoutPanel";
            _mainLayoutPanel.RowCount = 7;
            _mainLayoutPanel.RowStyles.Add(new RowStyle());
            _mainLayoutPanel.RowStyles.Add(new RowStyle());
            _mainLayoutPanel.RowStyles.Add(new RowStyle());
            _mainLayoutPanel.RowStyles.Add(new RowStyle());
            _mainLayoutPanel.RowStyles.Add(new RowStyle());
            _mainLayoutPanel.RowStyles.Add(new RowStyle());
            _mainLayoutPanel.RowStyles.Add(new RowStyle());
            _mainLayoutPanel.Controls.Add(_captionLayoutPanel, 0, 0);
            _mainLayoutPanel.Controls.Add(_captionUnderline, 0, 1);
            _mainLayoutPanel.Controls.Add(_propertyGrid, 0, 2);
            _mainLayoutPanel.Controls.Add(_validationSummaryPanel, 0, 6);
            _mainLayoutPanel.Size = new Size(372, 131);

            Controls.Add(_mainLayoutPanel);
            AutoSize = true;
            BackColor = SystemColors.Control;
            Margin = Padding.Empty;
            BorderStyle = BorderStyle.FixedSingle;
        }

        /// <summary>
        /// initialize runs first so the controls exist in the layout before
        /// WinFormControlAppearanceSetter.SetAppearance styles them. The underline color and
        /// caption font are set afterwards, so they use whatever BorderColor and BoldLabelFont hold
        /// at that point.
        /// </summary>
        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();
            initialize();

            WinFormControlAppearanceSetter.SetAppearance(this);
            _captionUnderline.BackColor = BorderColor;
            _captionLabel.Font = BoldLabelFont;
        }

        /// <summary>
        /// Copies the card color into both tables so the state color set by setBackColor covers the
        /// whole editor, not only the area behind the tables.
        /// </summary>
        protected override void OnBackColorChanged(EventArgs e)
        {
            _captionLayoutPanel.BackColor = BackColor;
            _mainLayoutPanel.BackColor = BackColor;
            base.OnBackColorChanged(e);
        }

        /// <summary>
        /// Must pair with unsubscribeFromEvents. OnDataSourceUpdating and OnDataSourceUpdated call
        /// them around a data source swap, so the old volume stops updating this editor and
        /// handlers are not added twice.
        /// </summary>
        private void subscribeToEvents()
        {
            DataSource.PropertyChanged += dataSource_PropertyChanged;

            _readOnlyCheckBox.CheckedChanged += readOnlyCheckBox_CheckedChanged;
            _removeButton.Click += removeVolumeOnClick;
            _testConnectionButton.Click += testConnectionButton_Click;
        }

        private void unsubscribeFromEvents()
        {
            if (DataSource != null)
            {
                DataSource.PropertyChanged -= dataSource_PropertyChanged;
            }

            _readOnlyCheckBox.CheckedChanged -= readOnlyCheckBox_CheckedChanged;
            _removeButton.Click -= removeVolumeOnClick;
            _testConnectionButton.Click -= testConnectionButton_Click;
        }

        /// <summary>
        /// Every branch touches controls, so the body runs through
        /// CallHelper.AsyncMarshalToUiIfRequired. Each recognized property returns early, and only
        /// one update runs per notification.
        /// </summary>
        private void dataSource_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CallHelper.AsyncMarshalToUiIfRequired(() =>
            {
                // A state change affects both the status text and the card color, so both are
                // refreshed.
                if ((PropertyName) e.PropertyName == PropertyName.VolumeState)
                {
                    setVolumeStatusText();
                    setBackColor();
                    return;
                }

                if ((PropertyName) e.PropertyName == PropertyName.ReadOnly)
                {
                    // CheckedChanged fires only when the value really changes, so echoing ReadOnly
                    // back into the checkbox writes the same value to the volume at most once.
                    _readOnlyCheckBox.Checked = DataSource.ReadOnly;
                    return;
                }

                if ((PropertyName) e.PropertyName == PropertyName.AesKeyHex)
                {
                    // Checked means an encryption key is present. Setting it true with a non-empty
                    // key makes shouldEncryptCheckBox_CheckedChanged do nothing, so no key dialog
                    // opens.
                    _shouldEncryptCheckBox.Checked = !string.IsNullOrEmpty(DataSource.EncryptionKey);
                    return;
                }

                // Compared by property name string, unlike the branches above, which convert the
                // name to PropertyName first.
                if (e.PropertyName == nameof(IArchiveCloudVolume.ValidationSummary))
                    updateValidationSummary();
            });
        }
        private void readOnlyCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            DataSource.ReadOnly = _readOnlyCheckBox.Checked;
        }

        /// <summary>
        /// Detaches from the current volume before the base replaces it.
        /// </summary>
        protected override void OnDataSourceUpdating()
        {
            base.OnDataSourceUpdating();
            unsubscribeFromEvents();
        }

        /// <summary>
        /// Syncs the controls to the new volume before resubscribing, so the read-only checkbox
        /// update does not write back. Refresh makes the grid re-read its values from the selected
        /// object.
        /// </summary>
        protected override void OnDataSourceUpdated()
        {
            base.OnDataSourceUpdated();
            updateStateOfControl();
            _propertyGrid.Refresh();
            subscribeToEvents();
        }

        /// <summary>
        /// For a volume being created only the caption and validation summary apply. The color,
        /// status and checkbox rows are synced only for existing volumes. The read-only checkbox is
        /// hidden in failover mode.
        /// </summary>
        private void updateStateOfControl()
        {
            _captionLabel.Text = DataSource.Name;

            if (!DataSource.IsCreating)
            {
                setBackColor();
                setVolumeStatusText();
                _readOnlyCheckBox.Checked = DataSource.ReadOnly;
                _readOnlyCheckBox.Visible = !DataSource.IsFailoverMode;
                _shouldEncryptCheckBox.Checked = !string.IsNullOrEmpty(DataSource.EncryptionKey);
            }

            updateValidationSummary();
        }


        /// <summary>
        /// Only flags the volume as removing. For an existing volume the status text is redrawn,
        /// and the IsRemoving check in setVolumeStatusText then shows the will-be-deleted text. A
        /// new volume has no status label, so nothing is redrawn.
        /// </summary>
        private void removeVolumeOnClick(object sender, EventArgs eventArgs)
        {
            var isCreating = DataSource.IsCreating;
            DataSource.IsRemoving = true;
            if (!isCreating)
            {
                setVolumeStatusText();
            }
        }

        /// <summary>
        /// The button is disabled while the test runs so it cannot be started twice. The finally
        /// block re-enables it even when TestConnectionAsync throws.
        /// </summary>
        private async void testConnectionButton_Click(object sender, EventArgs e)
        {
            _testConnectionButton.Enabled = false;
            try
            {
                await DataSource.TestConnectionAsync();
            }
            finally
            {
                _testConnectionButton.Enabled = true;
            }
        }

        /// <summary>
        /// Failover mode overrides every volume state. Otherwise the state picks the text, font and
        /// color, and the removing or formatting flag then replaces only the text, keeping the
        /// state's color. Example: a Ready volume with IsRemoving shows the will-be-deleted text in
        /// green bold.
        /// </summary>
        private void setVolumeStatusText()
        {
            if (DataSource.IsFailoverMode)
            {
                _statusLabel.Text = StringResources.ArchiveVolume_Status_FailoverMode;
                _statusLabel.Font = WinFormControlAppearanceSetter.Style.LabelFont.GetFont();
                _statusLabel.ForeColor = Color.Orange;
            }
            else
            {
                switch (_volumeState)
                {
                    case Norvivio.Bl.Archive.VolumeState.Types.EState.Ready:
                        // Example: progress 40 on an unencrypted volume gives the ready text
                        // followed by " (40%) " with an empty third slot, so the text ends in a
                        // space.
                        _statusLabel.Text = string.Format("{0} ({1}%) {2}", StringResources.ArchiveVolume_Status_Ready,
                            _stateProgress,
                            _isEncrypted ? StringResources.ArchiveVolume_Status_Encrypted : string.Empty);
                        _statusLabel.ForeColor = Color.Green;
                        _statusLabel.Font = BoldLabelFont;
                        break;
                    case Norvivio.Bl.Archive.VolumeState.Types.EState.Format:
                        _statusLabel.Text = string.Format("{0}% - {1}", _stateProgress, StringResources.ArchiveVolume_Status_Formatting);
                        _statusLabel.Font = WinFormControlAppearanceSetter.Style.LabelFont.GetFont();
                        _statusLabel.ForeColor = WinFormControlAppearanceSetter.Style.LabelForeColor;
                        break;
                    case Norvivio.Bl.Archive.VolumeState.Types.EState.Open:
                        _statusLabel.Text = string.Format("{0}% - {1}", _stateProgress, StringResources.ArchiveVolume_Status_Opening);
                        _statusLabel.Font = WinFormControlAppearanceSetter.Style.LabelFont.GetFont();
                        _statusLabel.ForeColor = WinFormControlAppearanceSetter.Style.LabelForeColor;
                        break;
                    case Norvivio.Bl.Archive.VolumeState.Types.EState.Closed:
                        _statusLabel.Text = StringResources.ArchiveVolume_Status_Unloaded;
                        _statusLabel.Font = BoldLabelFont;
                        _statusLabel.ForeColor = Color.Red;
                        break;
                    case Norvivio.Bl.Archive.VolumeState.Types.EState.Maintenance:
                        _statusLabel.Text = string.Format("{0}% - {1}", _stateProgress, StringResources.ArchiveVolume_Status_Maintenance);
                        _statusLabel.Font = WinFormControlAppearanceSetter.Style.LabelFont.GetFont();
                        _statusLabel.ForeColor = Color.Orange;
                        break;
                    case Norvivio.Bl.Archive.VolumeState.Types.EState.FailOut:
                        _statusLabel.Text = StringResources.ArchiveVolume_Status_Error;
                        _statusLabel.Font = BoldLabelFont;
                        _statusLabel.ForeColor = Color.Red;
                        break;
                    case Norvivio.Bl.Archive.VolumeState.Types.EState.FileError:
                        _statusLabel.Text = StringResources.ArchiveVolume_Status_FileError;
                        _statusLabel.Font = BoldLabelFont;
                        _statusLabel.ForeColor = Color.Red;
                        break;
                    default:
                        _statusLabel.Text = "";
                        _statusLabel.Font = WinFormControlAppearanceSetter.Style.LabelFont.GetFont();
                        _statusLabel.ForeColor = WinFormControlAppearanceSetter.Style.LabelForeColor;
                        break;
                }

                // IsRemoving is checked before ShouldBeFormatted, so a volume flagged for both
                // shows only the will-be-deleted text.
                if (DataSource.IsRemoving)
                {
                    _statusLabel.Text = StringResources.ArchiveVolume_Status_WillBeDeleted;
                }
                else if (DataSource.ShouldBeFormatted)
                {
                    _statusLabel.Text = StringResources.ArchiveVolume_Status_WillBeFormatted;
                }
            }

            // Re-lays out the table because the new text can change the label's wrapped height.
            _mainLayoutPanel.PerformLayout();
        }

        /// <summary>
        /// Does nothing while the volume is being created, so a new volume keeps its current back
        /// color. Ready and Maintenance show the ready color unless the volume is read-only.
        /// Closed, FailOut and FileError show the error color. Format, Open and any other state
        /// show the unready color.
        /// </summary>
        private void setBackColor()
        {
            if (DataSource.IsCreating)
                return;

            if (DataSource.IsFailoverMode)
            {
                BackColor = FailoverBackColor;
            }
            else
            {
                switch (_volumeState)
                {
                    case Norvivio.Bl.Archive.VolumeState.Types.EState.Ready:
                    case Norvivio.Bl.Archive.VolumeState.Types.EState.Maintenance:
                        BackColor = DataSource.ReadOnly ? UnreadyBackColor : ReadyBackColor;
                        break;
                    case Norvivio.Bl.Archive.VolumeState.Types.EState.Closed:
                    case Norvivio.Bl.Archive.VolumeState.Types.EState.FailOut:
                    case Norvivio.Bl.Archive.VolumeState.Types.EState.FileError:
                        BackColor = ErrorBackColor;
                        break;
                    default:
                        BackColor = UnreadyBackColor;
                        break;
                }
            }
        }

        /// <summary>
        /// Wraps the message update in BeginInit and EndInit so the summary panel and the tables
        /// are laid out once after the new messages are set.
        /// </summary>
        private void updateValidationSummary()
        {
            BeginInit();
            try
            {
                _validationSummaryPanel.SetMessages(DataSource.ValidationSummary);
            }
            finally
            {
                EndInit();
            }
        }

        /// <summary>
        /// A maximum height of 0 means no height limit, so the main table may grow downward as rows
        /// are added but never wider than the editor.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            _mainLayoutPanel.MaximumSize = new Size(Width, 0);
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// Checking with no key opens the key dialog. OK stores the dialog's key. Cancel unchecks
        /// the box, which re-enters this handler and sets EncryptionKey to an empty string.
        /// Unchecking always clears the key. If the box is checked and a key already exists,
        /// nothing changes.
        /// </summary>
        private void shouldEncryptCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_shouldEncryptCheckBox.Checked)
            {
                if (string.IsNullOrEmpty(DataSource.EncryptionKey))
                {
                    using (var archiveEncryptionKeyDialog = new ArchiveEncryptionKeyDialog())
                    {
                        var result = archiveEncryptionKeyDialog.ShowDialog(this);
                        if (result == DialogResult.OK)
                        {
                            DataSource.EncryptionKey = archiveEncryptionKeyDialog.Key;
                        }
                        else
                        {
                            _shouldEncryptCheckBox.Checked = false;
                        }
                    }
                }
            }
            else
            {
                DataSource.EncryptionKey = string.Empty;
            }
        }
    }
}
