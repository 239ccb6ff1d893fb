/*
 * A WinForms user control that binds a discovered IP device to an archive and a recording mode
 * through two drop-down lists. It writes each user choice back into the bound
 * IDiscoveredIpDeviceData. Bind stores the data object and then either rebuilds both lists through
 * UpdateFields or, when not editable, only selects the current values. The IsAvailable and
 * IsEditable setters also rebuild. The archive list leads: its selection change writes
 * _data.Archive, enables or disables the mode list and resets the mode to its first entry, which
 * in turn fires the mode handler. Each programmatic refill detaches both SelectedIndexChanged
 * handlers first, so only user picks reach the data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDevicesView;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.UI.Utility;
using EventArgs = System.EventArgs;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDeviceControlls
{
   public class ArchiveSelectorView : ThemeableUserControl
   {
      /// <summary>
      /// Holds the subscriptions returned by DisableMouseWheel for both combo boxes, so that
      /// Dispose can release them together.
      /// </summary>
      private readonly CompositeDisposable _cleanup = new CompositeDisposable();

      private IDiscoveredIpDeviceData _data;

      /// <summary>
      /// Placeholder meaning no archive, kept as the first entry of the archive list; it is created
      /// once and reused because setRecordingModeValuesEnable compares against it by reference.
      /// </summary>
      private readonly ArchiveAdapter _emptyArchive;

      private bool _isAvailable;

      private bool _isEditable;

      public ArchiveSelectorView()
      {
         InitializeComponent();

         // Starts as true, so a first assignment of IsAvailable = true returns early and does not
         // trigger UpdateFields.
         _isAvailable = true;

         _recordingModeTitle.Text = StringResources.ArchiveSelectorView_RecordingMode;
         _archiveTitle.Text = StringResources.ArchiveSelectorView_ArchiveBinding;

         _emptyArchive = new ArchiveAdapter(null);

         // Keeps the mode list's enabled state tied to the archive list whenever the archive list
         // is enabled or disabled.
         _archiveValues.EnabledChanged += archiveValues_EnabledChanged;

         applyStyle();
      }

      private void applyStyle()
      {
         _archiveTitle.ForeColor = _recordingModeTitle.ForeColor = OemUiTuning.LabelTextColor;
      }

      public void Bind(IDiscoveredIpDeviceData data, bool isAvailable, bool isEditable)
      {
         _data = Guard.ArgumentNotNull(data, nameof(data));
         _isAvailable = isAvailable;
         _isEditable = isEditable;

         // Editable views get fully rebuilt lists. Read-only views only select the current values
         // among the items the lists already hold, with handlers detached so the selection is not
         // written back.
         if (_isEditable)
         {
            UpdateFields();
         }
         else
         {
            var selectedItem = _data.CameraToArchiveBindingModeItem;
            var selectedArchiveItem = new ArchiveAdapter(_data.Archive);
            _archiveValues.SelectedIndexChanged -= archiveValues_SelectedIndexChanged;
            _recordingModeValues.SelectedIndexChanged -= recordingModeValues_SelectedIndexChanged;
            setSelectedArchive(selectedArchiveItem);
            setSelectedRecordingMode(selectedItem);
            _archiveValues.SelectedIndexChanged += archiveValues_SelectedIndexChanged;
            _recordingModeValues.SelectedIndexChanged += recordingModeValues_SelectedIndexChanged;
         }
      }

      /// <summary>
      /// With _data cleared, UpdateFields and both selection handlers return early, so the lists
      /// keep their contents but stop writing to any device data.
      /// </summary>
      public void ResetView()
      {
         _data = null;
      }

      public bool IsAvailable
      {
         get => _isAvailable;
         set
         {
            // An unchanged value returns before UpdateFields, so repeated assignments do not
            // rebuild the lists.
            if (_isAvailable == value)
            {
               return;
            }
            _isAvailable = value;
            UpdateFields();
         }
      }

      public bool IsEditable
      {
         get => _isEditable;
         set
         {
            if (_isEditable == value)
            {
               return;
            }
            _isEditable = value;
            UpdateFields();
         }
      }

      public void UpdateFields()
      {
         if (_data == null)
         {
            return;
         }

         // The current values are read before the lists are cleared, so they can be reselected
         // after the refill.
         var selectedArchiveMode = _data.CameraToArchiveBindingModeItem;
         var selectedArchiveItem = new ArchiveAdapter(_data.Archive);

         // The handlers are detached during Clear and reselection; otherwise those changes would
         // fire them, overwriting _data.Archive and resetting the mode.
         _archiveValues.SelectedIndexChanged -= archiveValues_SelectedIndexChanged;
         _recordingModeValues.SelectedIndexChanged -= recordingModeValues_SelectedIndexChanged;

         _archiveValues.Items.Clear();
         _recordingModeValues.Items.Clear();

         // When unavailable, the binding is cleared in the data object itself, not only in the
         // view.
         if (!IsAvailable)
         {
            _recordingModeValues.Text = string.Empty;
            _archiveValues.Text = string.Empty;
            _data.CameraToArchiveBindingModeItem = null;
            _data.Archive = null;
            _archiveValues.Enabled = false;
         }
         else if (!_data.ArchiveCollection.Any())
         {
            // With no archives the archive list stays empty and disabled, and the mode list also
            // stays empty.
            _archiveValues.Enabled = false;
         }
         else
         {
            _archiveValues.BeginUpdate();

            // The placeholder sits at index 0, so setSelectedArchive falls back to no archive when
            // the current archive is not found in the collection.
            _archiveValues.Items.Add(_emptyArchive);
            _archiveValues.Items.AddRange(_data.ArchiveCollection.Select(archive => new ArchiveAdapter(archive)).Cast<object>().ToArray());


            _archiveValues.EndUpdate();
            setSelectedArchive(selectedArchiveItem);

            _archiveValues.Enabled = true;

            fillRecordingModeValues(selectedArchiveMode);
         }

         // This runs after all three branches, so an empty or placeholder selection leaves the
         // mode list disabled.
         setRecordingModeValuesEnable();

         _archiveValues.SelectedIndexChanged += archiveValues_SelectedIndexChanged;
         _recordingModeValues.SelectedIndexChanged += recordingModeValues_SelectedIndexChanged;
      }

      private void setSelectedArchive(ArchiveAdapter selectedArchiveItem)
      {
         // Example: if IndexOf does not find the bound archive's adapter it returns -1; with items
         // present this becomes 0, and with an empty list -1 stays and clears the selection.
         var selectedIndex = selectedArchiveItem != null ? _archiveValues.Items.IndexOf(selectedArchiveItem) : -1;

         if (selectedIndex < 0 && _archiveValues.Items.Count > 0)
         {
            selectedIndex = 0;
         }

         _archiveValues.SelectedIndex = selectedIndex;
      }

      private void archiveValues_SelectedIndexChanged(object sender, EventArgs e)
      {
         if (_data == null)
         {
            return;
         }

         setRecordingModeValuesEnable();

         var selectedArchiveItem = _archiveValues.SelectedItem as ArchiveAdapter;
         if (selectedArchiveItem != null)
         {
            _data.Archive = selectedArchiveItem.ArchiveUnit;
         }

         // Choosing an archive resets the mode to the first entry, and that assignment fires
         // recordingModeValues_SelectedIndexChanged to store the mode. If the index is already 0,
         // no event fires and the stored mode stays.
         if (_recordingModeValues.Items.Count > 0)
         {
            _recordingModeValues.SelectedIndex = 0;
         }
      }

      private void recordingModeValues_SelectedIndexChanged(object sender, EventArgs e)
      {
         if (_data == null)
         {
            return;
         }

         var selectedMode = _recordingModeValues.SelectedItem as ICameraToArchiveBindingModeItem;

         // Enabled refers to the whole control, not the mode list, so a disabled view can change
         // the selection without changing the data.
         if (selectedMode != null && Enabled)
         {
            _data.CameraToArchiveBindingModeItem = selectedMode;
         }
      }

      private void setRecordingModeValuesEnable()
      {
         // The mode list is usable only when a real archive, not the placeholder, is selected.
         _recordingModeValues.Enabled = _archiveValues.SelectedItem != null && _archiveValues.SelectedItem != _emptyArchive;
      }

      private void fillRecordingModeValues(ICameraToArchiveBindingModeItem selectedItem)
      {
         _recordingModeValues.BeginUpdate();

         // The try/finally makes EndUpdate resume drawing even if reading the mode values throws.
         try
         {
            _recordingModeValues.Items.Clear();
            _recordingModeValues.Items.AddRange(_data.CameraToArchiveBindingModeValues.Cast<object>().ToArray());
         }
         finally
         {
            _recordingModeValues.EndUpdate();
         }

         _recordingModeValues.AutoExtendDropDownWidth();
         setSelectedRecordingMode(selectedItem);
      }

      private void setSelectedRecordingMode(ICameraToArchiveBindingModeItem selectedItem)
      {
         var selectedIndex = selectedItem != null ? _recordingModeValues.Items.IndexOf(selectedItem) : -1;

         if (selectedIndex < 0 && _recordingModeValues.Items.Count > 0)
         {
            selectedIndex = 0;
         }

         // An index of -1 clears the selection when the list is empty.
         _recordingModeValues.SelectedIndex = selectedIndex;
      }

      private void archiveValues_EnabledChanged(object sender, EventArgs e)
      {
         setRecordingModeValuesEnable();
      }

      protected override void Dispose(bool disposing)
      {
         if (disposing)
         {
            // Releases the mouse-wheel subscriptions added in InitializeComponent before the
            // designer components.
            _cleanup.Dispose();
            components?.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Component Designer generated code

      private System.ComponentModel.IContainer components = null;
      private System.Windows.Forms.Label _archiveTitle;
      private System.Windows.Forms.ComboBox _archiveValues;
      private System.Windows.Forms.Label _recordingModeTitle;
      private System.Windows.Forms.ComboBox _recordingModeValues;
      private NonFlickerTableLayoutPanel _mainPanel;

      /// <summary> 
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         this._archiveTitle = new System.Windows.Forms.Label();
         this._archiveValues = new System.Windows.Forms.ComboBox();
         this._recordingModeTitle = new System.Windows.Forms.Label();
         this._recordingModeValues = new System.Windows.Forms.ComboBox();
         this._mainPanel = new NonFlickerTableLayoutPanel();
         this._mainPanel.SuspendLayout();
         this.SuspendLayout();

                  // 
         // _archiveTitle
         // 
         this._archiveTitle.Dock = System.Windows.Forms.DockStyle.Fill;         
         _archiveTitle.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
         this._archiveTitle.Margin = new System.Windows.Forms.Padding(0);
         this._archiveTitle.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);

         this._archiveTitle.Font = FontFactory.MakeShortSpaceFont(7.01F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(1)));
         this._archiveTitle.Name = "_archiveTitle";
         this._archiveTitle.TabIndex = 0;
         this._archiveTitle.Text = "Archive binding";
         // 
         // _archiveValues
         // 
         this._archiveValues.Dock = System.Windows.Forms.DockStyle.Fill;
         this._archiveValues.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);

         this._archiveValues.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this._archiveValues.Font = FontFactory.MakeShortSpaceFont(7.01F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(1)));
         this._archiveValues.FormattingEnabled = true;
         this._archiveValues.Name = "_archiveValues";
         this._archiveValues.TabIndex = 1;
         this._cleanup.Add(this._archiveValues.DisableMouseWheel());
         // 
         // _recordingModeTitle
         // 
         this._recordingModeTitle.Dock = System.Windows.Forms.DockStyle.Fill;
         _recordingModeTitle.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
         this._recordingModeTitle.Margin = new System.Windows.Forms.Padding(0);
         this._recordingModeTitle.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);

         this._recordingModeTitle.Font = FontFactory.MakeShortSpaceFont(7.01F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(1)));
         this._recordingModeTitle.Name = "_recordingModeTitle";
         this._recordingModeTitle.TabIndex = 2;
         this._recordingModeTitle.Text = "Recording mode";
         // 
         // _recordingModeValues
         // 
         this._recordingModeValues.Dock = System.Windows.Forms.DockStyle.Fill;
         this._recordingModeValues.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
         this._recordingModeValues.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this._recordingModeValues.Font = FontFactory.MakeShortSpaceFont(7.01F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(1)));
         this._recordingModeValues.FormattingEnabled = true;
         this._recordingModeValues.Name = "_recordingModeValues";
         this._recordingModeValues.TabIndex = 3;
         this._cleanup.Add(this._recordingModeValues.DisableMouseWheel());

         // Main panel
         //
         this._mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
         this._mainPanel.Margin = new System.Windows.Forms.Padding(0);
         this._mainPanel.Name = "_mainPanel";

         this._mainPanel.ColumnCount = 1;
         this._mainPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));

         this._mainPanel.RowCount = 4;
         this._mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
         this._mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 30F));
         this._mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
         this._mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 30F));

         this._mainPanel.Controls.Add(this._archiveTitle, 0, 0);
         this._mainPanel.Controls.Add(this._archiveValues, 0, 1);
         this._mainPanel.Controls.Add(this._recordingModeTitle, 0, 2);
         this._mainPanel.Controls.Add(this._recordingModeValues, 0, 3);
         // 
         // ArchiveSelectorView
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this._mainPanel);
         this.Margin = new System.Windows.Forms.Padding(0);
         this.Name = "ArchiveSelectorView";
         this.Size = new System.Drawing.Size(196, 92);
         this._mainPanel.ResumeLayout(false);
         this.ResumeLayout(false);
      }

      #endregion Component Designer generated code
   }
}
