/*
 * Shows one archive volume that is already in use, with a status line, a disk-space slider and
 * legend, a read-only check box, and an action button whose context menu asks to format or remove
 * the volume. The constructor only creates the child controls. Initialize styles them and places
 * them in the base editor's layout panels, so ActionButtonImage must be set before it runs.
 * UpdateStateOfControl fills everything from DataSource, and OnDataSourcePropertyChanged refreshes
 * only the status-driven parts or the read-only box. The mapping from status to appearance is
 * spread over four methods, so a new VolumeStatus value has to be handled in each of them; three
 * of them throw through Guard on a value they don't know.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer.Archive.VolumeInformation;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
	/// <summary>
	/// Editor for selecting used archive volume.
	/// </summary>
	public sealed class UsedArchiveVolumeEditor : BaseArchiveVolumeEditor<IUsedArchiveVolume>
	{
    #region Constructor

    /// <summary>
    /// Only creates the controls; their text, images, handlers and layout are applied later in
    /// Initialize.
    /// </summary>
    public UsedArchiveVolumeEditor()
    {
      _statusLabel = new Label();
      _actionButton = new System.Windows.Forms.Button();
      _removeVolume = new ToolStripMenuItemCustomized();
      _formatVolume = new ToolStripMenuItemCustomized();
      _actionContextMenu = new ContextMenuStrip();
      _readOnlyCheckBox = new CheckBox();
    }

    /// <summary>
    /// Background used by setBackColor for the Ready and Maintenance states.
    /// </summary>
    public Color ReadyBackColor { get; set; }

    /// <summary>
    /// Legend image for the archive segment when the status is Error or FileError.
    /// </summary>
    public string VolumeSpaceLegendErrorImage { get; set; }

    /// <summary>
    /// Legend image for the archive segment when the status is Ready or Maintenance.
    /// </summary>
    public string VolumeSpaceLegendReadyImage { get; set; }

    /// <summary>
    /// Resource key resolved in Initialize; it must name an image, because the button takes its
    /// size from that image.
    /// </summary>
    public string ActionButtonImage { get; set; }

    #endregion Constructor

		#region Controls

		private readonly Label _statusLabel;
    private readonly System.Windows.Forms.Button _actionButton;
    /// <summary>
    /// Declared as the base menu item type but created as ToolStripMenuItemCustomized in the
    /// constructor.
    /// </summary>
    private readonly ToolStripMenuItem _removeVolume;
    private readonly ToolStripMenuItem _formatVolume;
    private readonly ContextMenuStrip _actionContextMenu;
    private readonly CheckBox _readOnlyCheckBox;

		#endregion Controls

    #region Methods

    protected override void Initialize()
    {
			base.Initialize();
			// The path of a used volume is only displayed here and can't be edited.
			FilePicker.IsReadOnly = true;

			_statusLabel.Dock = DockStyle.Top;
			_statusLabel.AutoSize = true;
			_statusLabel.Name = "_statusLabel";
			_statusLabel.Margin = new Padding( 3, 0, 0, 0 );

			_removeVolume.Text = StringResources.ArchiveUsedVolume_Delete;
      _removeVolume.Click += removeVolumeOnClick;

			_formatVolume.Text = StringResources.ArchiveUsedVolume_Format;
			_formatVolume.Click += formatVolume_Click;

			// The menu is not attached to the button; actionButton_Click opens it by hand.
			_actionContextMenu.Items.Add( _removeVolume );
			_actionContextMenu.Items.Add( _formatVolume );

			_actionButton.Text = string.Empty;
			_actionButton.Image = ResourceManager.GetResource( ActionButtonImage );
			_actionButton.Size = _actionButton.Image.Size;
			_actionButton.TextImageRelation = TextImageRelation.Overlay;
			_actionButton.TextAlign = ContentAlignment.MiddleCenter;
			_actionButton.BackColor = Color.Transparent;
			_actionButton.UseVisualStyleBackColor = true;
			_actionButton.FlatAppearance.BorderSize = 0;
			_actionButton.Name = "_actionButton";
			_actionButton.Click += actionButton_Click;
      
      _readOnlyCheckBox.BackColor = Color.Transparent;
			_readOnlyCheckBox.CheckAlign = ContentAlignment.MiddleLeft;
			_readOnlyCheckBox.Margin = new Padding( 6, 3, 0, 3 );
			_readOnlyCheckBox.Name = "_readOnlyCheckBox";
			_readOnlyCheckBox.UseVisualStyleBackColor = true;
			_readOnlyCheckBox.Text = StringResources.ArchiveVolumeEditor_ReadOnly;
			_readOnlyCheckBox.AutoSize = true;

			// Cells are given as (column, row): the read-only box goes in row 5 and the status
			// label in row 6 of the main panel.
			SizesLayoutPanel.Controls.Add( ArchiveSizeValueLabel, 2, 1 );
			MainLayoutPanel.Controls.Add( _readOnlyCheckBox, 0, 5 );
			MainLayoutPanel.Controls.Add( _statusLabel, 0, 6 );
			CaptionLayoutPanel.Controls.Add( _actionButton, 0, 0 );
    }

	  /// <summary>
	  /// The read-only handler writes back to DataSource.ReadOnly, so it must be detached whenever
	  /// code sets the check box from DataSource.
	  /// </summary>
	  protected override void SubscribeToEvents()
	  {
      base.SubscribeToEvents();
	    _readOnlyCheckBox.CheckedChanged += readOnlyCheckBox_CheckedChanged;
	  }

    protected override void UnsubscribeFromEvents()
    {
      base.UnsubscribeFromEvents();
      _readOnlyCheckBox.CheckedChanged -= readOnlyCheckBox_CheckedChanged;
    }

    protected override void UpdateStateOfControl()
    {
    	base.UpdateStateOfControl();
			
    	// A used volume always counts as in use for the archive, so this box is locked on.
    	UseForArchiveCheckBox.Checked = true;
    	UseForArchiveCheckBox.Enabled = false;

    	setBackColor();

    	ArchiveSizeValueLabel.Text = UnitsConverter.FormatSizeAsFloatGigabytes( (ulong)DataSource.ArchiveSizeInBytes );

			VolumeSpaceSlider.FreeSpaceColor = DiskSpaceSliderFreeSpaceColor;
			// Space use is split three ways. For example, with 100 GB total, 60 GB used and a 40
			// GB archive, other data is 20 GB, which is 20% of the total.
			long usedByOtherData = DataSource.UsedSpace - DataSource.ArchiveSizeInBytes;
			VolumeSpaceSlider.UsedSpacePercent = CalculatePercentage( usedByOtherData, DataSource.TotalSpace );
			UsedSpaceValueLabel.Text = UnitsConverter.FormatSizeAsFloatGigabytes( (ulong)usedByOtherData );
			// This is the space not taken by other data (100 − 60 + 40 = 80 GB in that example),
			// so the archive segment shows 40/80 = 50% of what remains.
			long memoryOtherVolumes = DataSource.TotalSpace - DataSource.UsedSpace + DataSource.ArchiveSizeInBytes;
			VolumeSpaceSlider.ArchiveSpacePercent = CalculatePercentage( DataSource.ArchiveSizeInBytes, memoryOtherVolumes );
			// The slider only displays the values and can't be dragged.
			VolumeSpaceSlider.Enabled = false;

			setDiskSpaceSliderVolumeStatus();

			ArchiveSizeTitleLabel.Visible = true;

    	setVolumeStatusText();
    	setFormatMenuAvailability();

    	_readOnlyCheckBox.Checked = DataSource.ReadOnly;
			// In failover mode the read-only choice and the format/remove menu are hidden.
			_readOnlyCheckBox.Visible = !DataSource.IsFailoverMode;
			_actionButton.Visible = !DataSource.IsFailoverMode;
    }

    protected override string GetFreeSpaceLegendImage()
    {
     return VolumeSpaceLegendFreeImage;
		}

    protected override string GetArchiveSpaceLegendImage()
    {
    	// Maintenance shares the ready image, and Unloaded shares the unready one.
    	switch( DataSource.Status )
    	{
    		case VolumeStatus.Ready:
    		case VolumeStatus.Maintenance:
    			return VolumeSpaceLegendReadyImage;

    		case VolumeStatus.Formatting:
    		case VolumeStatus.Unloaded:
    		case VolumeStatus.Opening:
    		case VolumeStatus.NeedIndexRebuild:
    			return VolumeSpaceLegendUnreadyImage;

    		case VolumeStatus.Error:
    		case VolumeStatus.FileError:
    			return VolumeSpaceLegendErrorImage;
    		default:
					Guard.ThrowValueNotSupported( DataSource.Status, "Status" );
    			return null;
    	}
    }

    /// <summary>
    /// Events are detached around the update so that setting the check box from DataSource doesn't
    /// write the same value back. Property names other than the two below are ignored.
    /// </summary>
    protected override void OnDataSourcePropertyChanged( PropertyChangedEventArgs e )
    {
    	UnsubscribeFromEvents();
			if( e.PropertyName == "VolumeStatus" )
    	{
    		SetLegendImage( ArchiveSizeTitleLabel, GetArchiveSpaceLegendImage() );
    		setVolumeStatusText();
    		setBackColor();
    		setDiskSpaceSliderVolumeStatus();
    		setFormatMenuAvailability();
    	}
			else if( e.PropertyName == "VolumeReadOnly" )
    	{
    		_readOnlyCheckBox.Checked = DataSource.ReadOnly;
    	}
    	SubscribeToEvents();
    }

    private void setVolumeStatusText()
    {
    	// Failover takes precedence over every status and also skips the pending-delete and
    	// pending-format texts.
    	if( DataSource.IsFailoverMode )
    	{
    		_statusLabel.Text = StringResources.ArchiveVolume_Status_FailoverMode;
    		_statusLabel.Font = WinFormControlAppearanceSetter.Style.LabelFont.GetFont();
				_statusLabel.ForeColor = Color.Orange;
				return;
    	}

    	// Any status without a case here falls to the default guard.
    	switch( DataSource.Status )
    	{
    		case VolumeStatus.Ready:
    			// Shows the localized ready text with the usage percent, e.g. a StatusUsage of 42
    			// gives "… (42%)".
    			_statusLabel.Text = string.Format( "{0} ({1}%)", StringResources.ArchiveVolume_Status_Ready, DataSource.StatusUsage );
    			_statusLabel.ForeColor = Color.Green;
    			_statusLabel.Font = BoldLabelFont;
    			break;

    		case VolumeStatus.Formatting:
    			// Progress comes first, e.g. a StatusProgress of 30 gives "30% - " followed by the
    			// formatting text.
    			_statusLabel.Text = string.Format( "{0}% - {1}", DataSource.StatusProgress, StringResources.ArchiveVolume_Status_Formatting );
    			_statusLabel.Font = WinFormControlAppearanceSetter.Style.LabelFont.GetFont();
    			_statusLabel.ForeColor = WinFormControlAppearanceSetter.Style.LabelForeColor;
    			break;

    		case VolumeStatus.Opening:
    			_statusLabel.Text = string.Format( "{0}% - {1}", DataSource.StatusProgress, StringResources.ArchiveVolume_Status_Opening );
    			_statusLabel.Font = WinFormControlAppearanceSetter.Style.LabelFont.GetFont();
    			_statusLabel.ForeColor = WinFormControlAppearanceSetter.Style.LabelForeColor;
    			break;

    		case VolumeStatus.Error:
    			_statusLabel.Text = StringResources.ArchiveVolume_Status_Error;
    			_statusLabel.Font = BoldLabelFont;
    			_statusLabel.ForeColor = Color.Red;
    			break;

    		case VolumeStatus.FileError:
    			_statusLabel.Text = StringResources.ArchiveVolume_Status_FileError;
    			_statusLabel.Font = BoldLabelFont;
    			_statusLabel.ForeColor = Color.Red;
    			break;

    		case VolumeStatus.Unloaded:
    			_statusLabel.Text = StringResources.ArchiveVolume_Status_Unloaded;
    			_statusLabel.Font = BoldLabelFont;
    			_statusLabel.ForeColor = Color.Red;
    			break;

    		case VolumeStatus.NeedIndexRebuild:
    			// Shows the raw enum name rather than a localized string.
    			_statusLabel.Text = DataSource.Status.ToString();
    			_statusLabel.Font = WinFormControlAppearanceSetter.Style.LabelFont.GetFont();
    			_statusLabel.ForeColor = WinFormControlAppearanceSetter.Style.LabelForeColor;
    			break;

    		case VolumeStatus.Maintenance:
    			_statusLabel.Text = string.Format( "{0}% - {1}", DataSource.StatusProgress, StringResources.ArchiveVolume_Status_Maintenance );
    			_statusLabel.Font = WinFormControlAppearanceSetter.Style.LabelFont.GetFont();
					_statusLabel.ForeColor = Color.Orange;
    			break;
    		
    		default:
					Guard.ThrowValueNotSupported( DataSource.Status, "Status" );
    			break;
    	}

			// A pending request replaces only the text; the font and color chosen for the status
			// stay. Deletion wins when both deletion and formatting are pending.
			if( DataSource.ShouldBeDeleted )
			{
				_statusLabel.Text = StringResources.ArchiveVolume_Status_WillBeDeleted;
				return;
			}

			if( DataSource.ShouldBeFormatted )
			{
				_statusLabel.Text = StringResources.ArchiveVolume_Status_WillBeFormatted;
			}
    }

    private void setBackColor()
    {
    	if( DataSource.IsFailoverMode )
    	{
    		// FailoverBackColor, UnreadyBackColor and ErrorBackColor come from the base editor.
    		BackColor = FailoverBackColor;
    		return;
    	}
    	switch( DataSource.Status )
    	{
    		case VolumeStatus.Ready:
    		case VolumeStatus.Maintenance:
    			BackColor = ReadyBackColor;
    			break;

    		case VolumeStatus.Formatting:
    		case VolumeStatus.NeedIndexRebuild:
    		case VolumeStatus.Opening:
    			BackColor = UnreadyBackColor;
    			break;

    		// Unloaded gets the error color here, while the legend and the slider treat it as
    		// unready.
    		case VolumeStatus.Unloaded:
    		case VolumeStatus.Error:
    		case VolumeStatus.FileError:
    			BackColor = ErrorBackColor;
    			break;

    		default:
					Guard.ThrowValueNotSupported( DataSource.Status, "Status" );
    			break;
    	}
    }

		/// <summary>
		/// Unlike the other status methods, this one has no guard: every status not listed,
		/// Unloaded included, falls to Unready.
		/// </summary>
		private void setDiskSpaceSliderVolumeStatus()
		{
			if( DataSource.Status == VolumeStatus.Ready ||
				DataSource.Status == VolumeStatus.Maintenance )
			{
				VolumeSpaceSlider.ArchiveState = VolumeSpaceSlider.EArchiveState.Ready;
			}
			else if( DataSource.Status == VolumeStatus.Error ||
				DataSource.Status == VolumeStatus.FileError )
			{
				VolumeSpaceSlider.ArchiveState = VolumeSpaceSlider.EArchiveState.Error;
			}
			else
			{
				VolumeSpaceSlider.ArchiveState = VolumeSpaceSlider.EArchiveState.Unready;
			}
			// Progress is shown only while formatting, opening or under maintenance; in every
			// other state it is reset to 0. The value is rounded by MathHelper.Round before the
			// cast to byte.
			VolumeSpaceSlider.FormatProgressPercent = (byte) ( 
				DataSource.Status == VolumeStatus.Formatting || 
				DataSource.Status == VolumeStatus.Opening || 
				DataSource.Status == VolumeStatus.Maintenance ? 
					MathHelper.Round(DataSource.StatusProgress) : 0 );
		}

    private void setFormatMenuAvailability()
    {
    	// Formatting can't be requested while the volume is already formatting, is opening, or has
    	// a file error.
    	_formatVolume.Enabled = ( DataSource.Status != VolumeStatus.FileError && DataSource.Status != VolumeStatus.Formatting && DataSource.Status != VolumeStatus.Opening );
    }

    private void setEnableToDeleteVolume()
    {
    	// Read each time the menu opens instead of on status changes, so it reflects CanBeDeleted
    	// at that moment.
    	_removeVolume.Enabled = DataSource.CanBeDeleted;
    }

    private void actionButton_Click( object sender, EventArgs e )
    {
    	setEnableToDeleteVolume();
    	// The point is relative to the button, so the menu opens just below its left edge.
    	_actionContextMenu.Show( _actionButton, new Point( 0, _actionButton.Height ) );
    }

    private void formatVolume_Click(object sender, EventArgs e)
    {
    	DataSource.RequestToFormatVolume();
    	// Rebuilt at once because the text reflects ShouldBeFormatted and ShouldBeDeleted, which
    	// OnDataSourcePropertyChanged only re-reads on a "VolumeStatus" change.
    	setVolumeStatusText();
    }
    
    private void removeVolumeOnClick(Object sender, EventArgs eventArgs)
    {
    	DataSource.RequestToRemoveVolume();
    	setVolumeStatusText();
    }

		private void readOnlyCheckBox_CheckedChanged( object sender, EventArgs e )
		{
			// Runs only while SubscribeToEvents is in effect, so it is reached by user clicks and
			// not by updates coming from DataSource.
			DataSource.ReadOnly = _readOnlyCheckBox.Checked;
		}

    #endregion Methods
	}
}
