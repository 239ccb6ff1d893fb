/*
 * Hosts a three-column hot-key editor: a device list, a command-type list, and a property grid
 * showing the descriptor the data source returns for that device and type. SetBindings and
 * ClearBindings attach and detach the handlers as a pair. A data source swap saves both
 * selections, rebinds, then restores them. Changing either selection reloads the grid, and
 * selecting a grid row wraps its edit text box. The load and save buttons only pick a file name
 * and raise events, so subscribers do the file work.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.GeneralConfigurationDialog;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;

using DRAREREX.Framework.Utility.Portability;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog.HotKeysSettingsEditorDialog
{
	public sealed class HotKeysSettingsEditor : BaseObjectEditor<IHotKeySettingsDescriptor>
	{
		/// <summary>
		/// Layout and localized texts exist before SetAppearance styles the control, and the grid
		/// gets its site before use so its status service can supply icons.
		/// </summary>
		public HotKeysSettingsEditor ( IWinFormControlAppearanceSetter winFormControlAppearanceSetter, IEnumerable<IHotKeyUiCommandType> uiCommandTypes )
		{
			_winFormControlAppearanceSetter = winFormControlAppearanceSetter;
			_uiCommandTypes = uiCommandTypes;
			Guard.ArgumentNotNull( winFormControlAppearanceSetter, "winFormControlAppearanceSetter" );
			InitializeComponent();
			Dock = DockStyle.Fill;
			setLocalizedTexts();
			winFormControlAppearanceSetter.SetAppearance( this );
			assignPropertyGridSite( string.Empty, _hkEditingPanel.HkPropertyGrid );
		}

		#region Public events

		public event DataEventHandler<Pair<string, IHotKeyDevice>> SaveFileRequested;
		public event DataEventHandler<Pair<string, IHotKeyDevice>> OpenFileRequested;

		#endregion

		#region Public properties

		public IHotKeyDevice SelectedDevice
		{
			get { return _devicesListData.SelectedItem; }
			set { _devicesListData.SelectedItem = value; }
		}

		public IHotKeyUiCommandType SelectedCommandType
		{
			get { return _typeListBox.SelectedItem as IHotKeyUiCommandType; }
			set { _typeListBox.SelectedItem = value; }
		}

		#endregion

		#region Common editor methods
		
		/// <summary>
		/// Undoes what SetBindings attaches; DataSource is null-checked because this can run before
		/// any source was set. A handler left attached would be subscribed twice by the next
		/// SetBindings.
		/// </summary>
		protected override void ClearBindings()
		{
			base.ClearBindings();
			if( DataSource != null )
				DataSource.JoystickCollectionChanged -= dataSource_JoystickCollectionChanged;
			_devicesListData.DataBindings.Clear();
			_devicesListData.DevicesListChanged -= devicesListData_DevicesListChanged;
			_typeListBox.DataBindings.Clear();
			_typeListBox.SelectedIndexChanged -= typeListBoxOnSelectedIndexChanged;
			_devicesListData.SelectedIndexChanged -= devicesListDataOnSelectedIndexChanged;
			_hkEditingPanel._loadHkConfigFromXml.Click -= loadHkConfigFromXmlOnClick;
			_hkEditingPanel._saveHkConfigToXml.Click -= saveHkConfigToXmlOnClick;
			_hkEditingPanel.HkPropertyGrid.SelectedGridItemChanged -= selectedGridItemChanged;
			_hkEditingPanel.HkPropertyGrid.DataBindings.Clear();
		}
		
		public void UpdateHotKeys()
		{
			setHKTablesOnType();
		}
		
		public override void Refresh()
		{
			_hkEditingPanel.HkPropertyGrid.Refresh();
			base.Refresh();
		}
		
		/// <summary>
		/// Needs a non-null DataSource. Both lists are set to index 0 before their selection
		/// handlers are attached, so the grid is filled once by the explicit setHKTablesOnType call
		/// rather than per index change.
		/// </summary>
		protected override void SetBindings()
		{
			base.SetBindings();
			_devicesListData.Devices = DataSource.Devices;
			_devicesListData.NewDevices = DataSource.NewDevices;
			_devicesListData.DevicesListChanged += devicesListData_DevicesListChanged;
			_typeListBox.DataSource = _uiCommandTypes;
			_typeListBox.DisplayMember = "LocalizedName";
			_devicesListData.SelectedIndex = 0;
			// ListBox throws ArgumentOutOfRangeException when index 0 is set on an empty list, so
			// at least one command type is expected.
			_typeListBox.SelectedIndex = 0;
			_typeListBox.SelectedIndexChanged += typeListBoxOnSelectedIndexChanged;
			_devicesListData.SelectedIndexChanged += devicesListDataOnSelectedIndexChanged;
			_hkEditingPanel._loadHkConfigFromXml.Click += loadHkConfigFromXmlOnClick;
			_hkEditingPanel._saveHkConfigToXml.Click += saveHkConfigToXmlOnClick;
			_hkEditingPanel.HkPropertyGrid.SelectedGridItemChanged += selectedGridItemChanged;
			setHKTablesOnType();
			DataSource.JoystickCollectionChanged += dataSource_JoystickCollectionChanged;
		}

		private void dataSource_JoystickCollectionChanged( object sender, EventArgs e )
		{
			_devicesListData.NewDevices = DataSource.NewDevices;
			_devicesListData.Devices = DataSource.Devices;
		}

		/// <summary>
		/// Forwards an add or remove in the device list to the data source; the cast throws if the
		/// element is not a device.
		/// </summary>
		private void devicesListData_DevicesListChanged( object sender, CollectionChangeEventArgs eventArgs )
		{
			DataSource.ProcessDeviceListChanged( eventArgs.Action, (IHotKeyDevice)eventArgs.Element );
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		/// <summary>
		/// Captures the selections while the old bindings still hold them, then detaches the
		/// handlers from the old source before it is replaced.
		/// </summary>
		protected override void OnDataSourceUpdating()
		{
			base.OnDataSourceUpdating();
			_lastSelectedDevice = SelectedDevice;
			_lastSelectedCommandType = SelectedCommandType;
			ClearBindings();
		}

		/// <summary>
		/// SetBindings resets both lists to index 0, so the saved selections are restored
		/// afterwards. A null command type is skipped, which leaves the first entry selected, while
		/// the device is restored even when null.
		/// </summary>
		protected override void OnDataSourceUpdated()
		{
			base.OnDataSourceUpdated();
			SetBindings();
			SelectedDevice = _lastSelectedDevice;
			if( _lastSelectedCommandType != null )
				SelectedCommandType = _lastSelectedCommandType;
			Refresh();
		}

		#endregion

		#region Helper methods
		
		/// <summary>
		/// The site offers an IPropertyValueUIService, through which the grid can fetch the style's
		/// error and modified icons for property values.
		/// </summary>
		private void assignPropertyGridSite( string propertyGridName, IComponent propertyGrid )
		{
			var statusService = new PropertyValueStatusService
			{
				ErrorIcon = _winFormControlAppearanceSetter.Style.PropertyErrorStatusImage,
				ModifiedIcon = _winFormControlAppearanceSetter.Style.PropertyModifiedStatusImage
			};
			var propertyGridSite = new PropertyGridSite( propertyGridName, propertyGrid );
			propertyGridSite.AddService<IPropertyValueUIService>( statusService );
			propertyGrid.Site = propertyGridSite;
		}

		private void devicesListDataOnSelectedIndexChanged( object sender, EventArgs eventArgs )
		{
			setHKTablesOnType();
		}
		
		private void typeListBoxOnSelectedIndexChanged( object sender, EventArgs eventArgs )
		{
			setHKTablesOnType();
		}
		
		/// <summary>
		/// Shows the descriptor for the current device and command type, and a null descriptor
		/// empties the grid. The log line reads SelectedCommandType.LocalizedName, so a command
		/// type must be selected.
		/// </summary>
		private void setHKTablesOnType()
		{
			var descriptor = DataSource.GetTypeDescriptor( SelectedDevice, SelectedCommandType );
			Log.Debug( string.Format
			(
				"Setting hotKey table for device<{0}>, command type<{1}> to: {2}",
				SelectedDevice,
				SelectedCommandType.LocalizedName,
				descriptor == null ? "null" : "non - null"
			) );
			_hkEditingPanel.HkPropertyGrid.SelectedObject = descriptor;
			_hkEditingPanel.HkPropertyGrid.Refresh();
		}
		
		private void setLocalizedTexts()
		{
			_groupBox1.HeaderText = LocalizableResources.StringResources.HotKeysSettingsEditor_KeyBoardsLblText;
			_groupBox2.HeaderText = LocalizableResources.StringResources.HotKeysSettingsEditor_HotKeysGroupsFuncText;
			_groupBox3.HeaderText = LocalizableResources.StringResources.HotKeysSettingsEditor_HotKeysGroupsLblText;
			_hkEditingPanel._loadHkConfigFromXml.Text = LocalizableResources.StringResources.HotKeysSettingsEditor_LoadHkConfigFromXmlText;
			_hkEditingPanel._saveHkConfigToXml.Text = LocalizableResources.StringResources.HotKeysSettingsEditor_SaveHkConfigToXmlText;
		}
		
		/// <summary>
		/// Only one wrapper is live at a time. When the new row yields an edit text box, the old
		/// wrapper is disposed and a new one binds that box to the current device. Rows without a
		/// text box leave the previous wrapper in place.
		/// </summary>
		private void selectedGridItemChanged( object sender, SelectedGridItemChangedEventArgs e )
		{
			System.Windows.Forms.TextBox hotKeyTextBox = extractTextBoxFromGridItem( e.NewSelection );
			if( hotKeyTextBox != null )
			{
				_editingTextBoxWrapper?.Dispose();		//дисползится подписка на закрытие формы настроек
				_editingTextBoxWrapper = new HkEditingTextBoxWrapper( hotKeyTextBox, SelectedDevice );
			}
		}

		/// <summary>
		/// The text box is reached through non-public members, and runs under Unix take a separate
		/// reflection path.
		/// </summary>
		private System.Windows.Forms.TextBox extractTextBoxFromGridItem( GridItem gridItem )
		{
			if(PortabilityUtils.IsRunUnderUnix)
			{
				return extractTextBoxFromMonoGridItem( gridItem );
			}
			return extractTextBoxFromDotNetGridItem( gridItem );
		}

		private System.Windows.Forms.TextBox extractTextBoxFromDotNetGridItem( GridItem gridItem )
		{
			// The chain runs from the grid item as a service provider, to its editor service, to
			// the non-public instance property Edit; any missing link yields null.
			var editorService = ( gridItem as IServiceProvider )?.GetService( typeof( IWindowsFormsEditorService ) ) as IWindowsFormsEditorService;
			var editControlPropertyInfo =
				editorService?.GetType()?.GetProperty( "Edit", BindingFlags.NonPublic | BindingFlags.Instance );
			return editControlPropertyInfo?.GetValue( editorService, null ) as System.Windows.Forms.TextBox;
		}

		private System.Windows.Forms.TextBox extractTextBoxFromMonoGridItem( GridItem gridItem )
		{
			// The editor service comes from the owner grid's active control, falling back to the
			// editing panel's grid. The text box is then read through the non-public fields
			// grid_textbox and textbox in turn.
			var editorService = getEditorService(gridItem) ?? _hkEditingPanel?.HkPropertyGrid?.ActiveControl as IWindowsFormsEditorService;
			var comboBoxEditor = editorService?.GetType().GetField("grid_textbox", BindingFlags.GetField |
			                               BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(editorService);
			var textControl = comboBoxEditor?.GetType().GetField("textbox", BindingFlags.GetField |
			                             BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(comboBoxEditor);
			return textControl as System.Windows.Forms.TextBox;
		}

		private IWindowsFormsEditorService getEditorService( GridItem gridItem )
		{
			// OwnerGrid is looked up by reflection on the item's runtime type; a null item or a
			// missing property gives null.
			var propInfo = gridItem?.GetType().GetProperty("OwnerGrid", BindingFlags.Public | BindingFlags.Instance);
			return (((propInfo?.GetValue(gridItem, null)) as PropertyGrid)?.ActiveControl as IWindowsFormsEditorService);
		}

		/// <summary>
		/// Returns quietly on cancel. Otherwise it raises SaveFileRequested with the chosen path
		/// and the device selected at click time.
		/// </summary>
		private void saveHkConfigToXmlOnClick( object sender, EventArgs eventArgs )
		{
			var saveFileDialog = new SaveFileDialog
			{
				Filter = _extensionFilter,
				RestoreDirectory = true
			};
			if( saveFileDialog.ShowDialog() != DialogResult.OK)
				return;
			string fileName = saveFileDialog.FileName;
			CallHelper.Call( SaveFileRequested, this, new Pair<string, IHotKeyDevice>( fileName, SelectedDevice ) );
		}

		private void loadHkConfigFromXmlOnClick( object sender, EventArgs eventArgs )
		{
			// A null or empty name means no file was chosen. The handler is copied to a local so
			// that an unsubscribe between the check and the call cannot cause a null dereference.
			string fileName = Utility.SelectFileDialog.GetFileName( _extensionFilter );
			if (string.IsNullOrEmpty(fileName))
				return;
			var handler = OpenFileRequested;
			handler?.Invoke
				(
					this,
					new DataEventArgs<Pair<string, IHotKeyDevice>>( new Pair<string, IHotKeyDevice>( fileName, SelectedDevice ) )
				);
		}

		#endregion

		#region Component Designer generated code

		/// <summary>
		/// No controls go in row 0; the three group boxes sit in row 1, in columns of 250 px, 300
		/// px and the remaining width.
		/// </summary>
		private void InitializeComponent()
		{
			_typeListBox = new System.Windows.Forms.ListBox();
			_baseLayoutPanel = new NonFlickerTableLayoutPanel( -1 );
			_groupBox1 = new GroupBoxWithHeader();
			_devicesListData = new HkDevicesListControl();
			_groupBox2 = new GroupBoxWithHeader();
			_groupBox3 = new GroupBoxWithHeader();
			_hkEditingPanel = new HkEditingColumnControl();
			_baseLayoutPanel.SuspendLayout();
			_groupBox1.InnerPanel.SuspendLayout();
			_groupBox2.InnerPanel.SuspendLayout();
			_groupBox3.InnerPanel.SuspendLayout();
			SuspendLayout();
			// 
			// _typeListBox
			// 
			_typeListBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			_typeListBox.Dock = System.Windows.Forms.DockStyle.Fill;
			_typeListBox.FormattingEnabled = true;
			_typeListBox.Location = new System.Drawing.Point( 0, 0 );
			_typeListBox.Margin = new System.Windows.Forms.Padding( 0 );
			_typeListBox.Name = "_typeListBox";
			_typeListBox.Size = new System.Drawing.Size( 288, 571 );
			_typeListBox.TabIndex = 6;
			// 
			// _baseLayoutPanel
			// 
			_baseLayoutPanel.ColumnCount = 3;
			_baseLayoutPanel.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Absolute, 250F ) );
			_baseLayoutPanel.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Absolute, 300F ) );
			_baseLayoutPanel.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle( System.Windows.Forms.SizeType.Percent, 100F ) );
			_baseLayoutPanel.Controls.Add( _groupBox1, 0, 1 );
			_baseLayoutPanel.Controls.Add( _groupBox2, 1, 1 );
			_baseLayoutPanel.Controls.Add( _groupBox3, 2, 1 );
			_baseLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			_baseLayoutPanel.Location = new System.Drawing.Point( 0, 0 );
			_baseLayoutPanel.Name = "_baseLayoutPanel";
			_baseLayoutPanel.RowCount = 2;
			_baseLayoutPanel.RowStyles.Add( new System.Windows.Forms.RowStyle() );
			_baseLayoutPanel.RowStyles.Add( new System.Windows.Forms.RowStyle() );
			_baseLayoutPanel.Size = new System.Drawing.Size( 721, 591 );
			_baseLayoutPanel.TabIndex = 8;
			// 
			// _groupBox1
			// 
			_groupBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			_groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			_groupBox1.HeaderText = "[group]";
			_groupBox1.HeaderTextFont = DRAREREX.Framework.UI.GraphicControls.FontFactory.MakeShortSpaceFont( 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 1 ) ) );
			_groupBox1.InnerPanel.Controls.Add( _devicesListData );
			_groupBox1.InnerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			_groupBox1.InnerPanel.Location = new System.Drawing.Point( 0, 0 );
			_groupBox1.InnerPanel.Name = "InnerPanel";
			_groupBox1.InnerPanel.Size = new System.Drawing.Size( 246, 571 );
			_groupBox1.InnerPanel.TabIndex = 0;
			_groupBox1.Location = new System.Drawing.Point( 2, 0 );
			_groupBox1.Margin = new System.Windows.Forms.Padding( 2, 0, 0, 0 );
			_groupBox1.Name = "_groupBox1";
			_groupBox1.Size = new System.Drawing.Size( 248, 591 );
			_groupBox1.TabIndex = 10;
			_groupBox1.TabStop = false;
			// 
			// _devicesListData
			// 
			_devicesListData.BorderStyle = System.Windows.Forms.BorderStyle.None;
			_devicesListData.Dock = System.Windows.Forms.DockStyle.Fill;
			_devicesListData.Location = new System.Drawing.Point( 0, 0 );
			_devicesListData.Margin = new System.Windows.Forms.Padding( 0, 0, 5, 0 );
			_devicesListData.Name = "_devicesListData";
			_devicesListData.Size = new System.Drawing.Size( 246, 571 );
			_devicesListData.TabIndex = 8;
			// 
			// _groupBox2
			// 
			_groupBox2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			_groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
			_groupBox2.HeaderText = "[group]";
			_groupBox2.HeaderTextFont = DRAREREX.Framework.UI.GraphicControls.FontFactory.MakeShortSpaceFont( 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 1 ) ) );
			_groupBox2.InnerPanel.Controls.Add( _typeListBox );
			_groupBox2.InnerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			_groupBox2.InnerPanel.Location = new System.Drawing.Point( 0, 0 );
			_groupBox2.InnerPanel.Name = "InnerPanel";
			_groupBox2.InnerPanel.Size = new System.Drawing.Size( 288, 571 );
			_groupBox2.InnerPanel.TabIndex = 0;
			_groupBox2.Location = new System.Drawing.Point( 260, 0 );
			_groupBox2.Margin = new System.Windows.Forms.Padding( 10, 0, 0, 0 );
			_groupBox2.Name = "_groupBox2";
			_groupBox2.Size = new System.Drawing.Size( 290, 591 );
			_groupBox2.TabIndex = 11;
			_groupBox2.TabStop = false;
			// 
			// _groupBox3
			// 
			_groupBox3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			_groupBox3.Dock = System.Windows.Forms.DockStyle.Fill;
			_groupBox3.HeaderText = "[group]";
			_groupBox3.HeaderTextFont = DRAREREX.Framework.UI.GraphicControls.FontFactory.MakeShortSpaceFont( 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 1 ) ) );
			_groupBox3.InnerPanel.Controls.Add( _hkEditingPanel );
			_groupBox3.InnerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			_groupBox3.InnerPanel.Location = new System.Drawing.Point( 0, 0 );
			_groupBox3.InnerPanel.Name = "InnerPanel";
			_groupBox3.InnerPanel.Size = new System.Drawing.Size( 159, 571 );
			_groupBox3.InnerPanel.TabIndex = 0;
			_groupBox3.Location = new System.Drawing.Point( 560, 0 );
			_groupBox3.Margin = new System.Windows.Forms.Padding( 10, 0, 0, 0 );
			_groupBox3.Name = "_groupBox3";
			_groupBox3.Size = new System.Drawing.Size( 161, 591 );
			_groupBox3.TabIndex = 11;
			_groupBox3.TabStop = false;
			// 
			// _hkEditingPanel
			// 
			_hkEditingPanel.AutoScroll = true;
			_hkEditingPanel.AutoSize = true;
			_hkEditingPanel.BackColor = System.Drawing.SystemColors.Window;
			_hkEditingPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			_hkEditingPanel.Location = new System.Drawing.Point( 0, 0 );
			_hkEditingPanel.Margin = new System.Windows.Forms.Padding( 0 );
			_hkEditingPanel.Name = "_hkEditingPanel";
			_hkEditingPanel.Size = new System.Drawing.Size( 159, 571 );
			_hkEditingPanel.TabIndex = 9;
			// 
			// HotKeysSettingsEditor
			// 
			AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			Controls.Add( _baseLayoutPanel );
			Name = "HotKeysSettingsEditor";
			Size = new System.Drawing.Size( 721, 591 );
			_baseLayoutPanel.ResumeLayout( false );
			_groupBox1.InnerPanel.ResumeLayout( false );
			_groupBox2.InnerPanel.ResumeLayout( false );
			_groupBox3.InnerPanel.ResumeLayout( false );
			_groupBox3.InnerPanel.PerformLayout();
			ResumeLayout( false );
		}

		#endregion

		#region Private constants & fields
		
		private static readonly string _extensionFilter;
		
		/// <summary>
		/// Builds the dialog filter once for the type from localized names, with XML files first
		/// and then all files.
		/// </summary>
		static HotKeysSettingsEditor()
		{
			var filters = new Dictionary<string, string[]>
			{
				{ LocalizableResources.StringResources.FilterName_XmlFiles, new[] { "xml" } },
				{ LocalizableResources.StringResources.FilterName_AllFiles, new[] { "*" } }
			};
			_extensionFilter = FileFilterHelper.GetFilesFilter( filters );
		}
		
		private readonly IEnumerable<IHotKeyUiCommandType> _uiCommandTypes;
		private HkEditingTextBoxWrapper _editingTextBoxWrapper;
		private readonly IWinFormControlAppearanceSetter _winFormControlAppearanceSetter;
		/// <summary>
		/// These hold the selections only between OnDataSourceUpdating and OnDataSourceUpdated.
		/// </summary>
		private IHotKeyDevice _lastSelectedDevice;
		private IHotKeyUiCommandType _lastSelectedCommandType;

		private IContainer components = null;
		private ListBox _typeListBox;
		private NonFlickerTableLayoutPanel _baseLayoutPanel;
		private HkDevicesListControl _devicesListData;
		private HkEditingColumnControl _hkEditingPanel;
		private GroupBoxWithHeader _groupBox1;
		private GroupBoxWithHeader _groupBox2;
		private GroupBoxWithHeader _groupBox3;
		
		#endregion
	}
}
