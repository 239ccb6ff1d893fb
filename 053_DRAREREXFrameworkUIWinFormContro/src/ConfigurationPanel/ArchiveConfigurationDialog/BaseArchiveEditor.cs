/*
 * Abstract WinForms editor for an archive type descriptor. It shows the descriptor in a property
 * grid and its volumes in a list whose add button depends on the archive schema. SetBindings fills
 * the grid and starts two subscriptions. One adapts sorted volume changes into a collection that
 * feeds the list editor. The other swaps the add button between a root-folder picker and a
 * drop-down that creates cloud volumes when the schema changes. The layout is built when the skin
 * is applied, and Unbind detaches the picker and list data sources before the base class unbinds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive.Disposables;
using System.Windows.Forms;
using Norvivio.Bl.Config;
using DynamicData;
using DynamicData.Binding;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls.Pickers;
using DRAREREX.Framework.UI.WinFormControls.Pickers.DropDownButtonAppearance;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
	/// <summary>
	/// Subclasses extend the layout through the protected MainTableLayoutPanel and
	/// WinFormsControlsFactory; T must be a reference-type archive descriptor.
	/// </summary>
	public abstract class BaseArchiveEditor<T> : BaseObjectEditor<T>, IBaseArchiveEditor
		where T : class, IBaseArchiveTypeDescriptor
	{
		private readonly GroupBoxWithHeader _objectPropertiesGroup;
		private readonly BindableListEditor<IArchiveVolume> _archiveVolumeListEditor;
		private readonly PanelWithHeader _volumeListGroupBox;
		private RootFolderPicker _rootFolderPicker;
		private Control _objectVolumeAddButton;

		/// <summary>
		/// Unbind sets its Disposable to null, which disposes whatever subscription it currently
		/// holds.
		/// </summary>
		private readonly SerialDisposable _rootFolderSubscription = new SerialDisposable();

		protected readonly IWinFormsControlsFactory WinFormsControlsFactory;

		protected BaseArchiveEditor(IWinFormsControlsFactory winFormsControlsFactory)
		{
			WinFormsControlsFactory = winFormsControlsFactory;
			MainTableLayoutPanel = new NonFlickerTableLayoutPanel { Level = -1 };
			// The 150-pixel maximum height keeps a long property list from pushing the volume list
			// off screen; AdjustFullHeight sizes the grid within that cap.
			PropertyGrid = new ConfigurationPropertyGrid
			{
				Dock = DockStyle.Top,
				ToolbarVisible = false,
				MaximumSize = new Size(int.MaxValue, 150)
			};
			_objectPropertiesGroup = new GroupBoxWithHeader();
			_archiveVolumeListEditor = new BindableListEditor<IArchiveVolume>(WinFormsControlsFactory);
			_volumeListGroupBox = new PanelWithHeader();
		}

		protected TableLayoutPanel MainTableLayoutPanel { get; }

		public Font BoldLabelFont { get; set; }
		public ConfigurationPropertyGrid PropertyGrid { get; protected set; }

		protected override void SetBindings()
		{
			base.SetBindings();
			BindArchiveProperties();
			bindVolumes();
		}

		private CompositeDisposable _volumesSubscription;

		private void bindVolumes()
		{
			// Both subscriptions go into one group registered with Cleanup, so they are released
			// together with the editor's other bindings.
			_volumesSubscription = new CompositeDisposable
			{
				bindVolumesToEditors(),
				setupAddButton()
			};
			Cleanup.Add(_volumesSubscription);
		}

		private IDisposable bindVolumesToEditors()
		{
			var collection = new ObservableCollectionExtended<IArchiveVolume>();
			// The list editor only sees a read-only wrapper; all writes go through the adapter
			// below into the underlying collection.
			_archiveVolumeListEditor.DataSource = new ReadOnlyObservableCollection<IArchiveVolume>(collection);

			var adapter = new ObservableCollectionAdaptor<IArchiveVolume>(collection);

			// Sorting with the default comparer fixes the display order, and ObserveOnMain moves
			// each change set to the UI thread before any control is touched.
			return DataSource.Volumes
				.Sort(Comparer<IArchiveVolume>.Default)
				.ObserveOnMain()
				.Subscribe(
					changes =>
					{
						// Wrapping Adapt in BeginInit/EndInit applies a whole change set in one
						// batch, after which control visibility is recomputed once.
						_archiveVolumeListEditor.BeginInit();
						adapter.Adapt(changes);
						_archiveVolumeListEditor.EndInit();
						_archiveVolumeListEditor.UpdateControlsVisibility();
					});
		}

		private IDisposable setupAddButton()
		{
			// The initial value is emitted only when the schema is already defined, so an
			// Undefined schema installs no add button until it changes.
			return DataSource
				.WhenValueChanged(d => d.Schema, DataSource.Schema != ArchiveVolumeSchema.Undefined)
				.ObserveOnMain()
				.Subscribe(onSchemaChanged);
		}

		private void rootFolderPicker_ValueChanged(object sender, EventArgs e)
		{
			// The picker works as a one-shot trigger: the chosen folder is read, the value is
			// reset to null, and a domestic volume is created. If resetting raises ValueChanged
			// again, the null check ends that call.
			var fileInfo = _rootFolderPicker.Value;
			if (fileInfo == null)
			{
				return;
			}

			_rootFolderPicker.Value = null;
			DataSource.CreateNewDomesticVolume(fileInfo);
		}

		protected override void OnDataSourceUpdated()
		{
			// Only the property grid and header are refreshed here; the volume and schema
			// subscriptions set up in SetBindings are not rebuilt.
			BindArchiveProperties();
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			// Hiding the editor skips the init pair, so only becoming visible
			// triggers the suspended relayout.
			if (!Visible)
			{
				base.OnVisibleChanged(e);
				return;
			}

			// Suspending layout around the base handler means the controls shown on becoming
			// visible are laid out once, in EndInit.
			BeginInit();
			base.OnVisibleChanged(e);
			EndInit();
		}

		public override void Unbind()
		{
			_rootFolderSubscription.Disposable = null;
			if (_rootFolderPicker != null)
			{
				_rootFolderPicker.DataSource = null;
			}
			_archiveVolumeListEditor.DataSource = null;
			base.Unbind();
		}

		protected virtual void BindArchiveProperties()
		{
			PropertyGrid.SelectedObject = DataSource;
			PropertyGrid.SelectDefaultItem();
			PropertyGrid.AdjustFullHeight();
			_objectPropertiesGroup.HeaderText = DataSource.DisplayIdWithName;
		}

		public override void BeginInit()
		{
			base.BeginInit();
			MainTableLayoutPanel.SuspendLayout();
			_archiveVolumeListEditor.BeginInit();
		}

		public override void EndInit()
		{
			// Layout resumes and the list refreshes its visibility before base.EndInit, which runs
			// last, the reverse of BeginInit.
			MainTableLayoutPanel.ResumeLayout();
			_archiveVolumeListEditor.EndInit();
			_archiveVolumeListEditor.UpdateControlsVisibility();
			base.EndInit();
		}

		/// <summary>
		/// Builds a two-column table: a fixed 350-pixel left column and a right column that takes
		/// the rest. Row 0 is auto-sized for the properties group, and row 1 fills the remaining
		/// height with the volume list.
		/// </summary>
		protected virtual void Initialize()
		{
			Margin = new Padding(0);
			Dock = DockStyle.Fill;

			MainTableLayoutPanel.Name = "MainTableLayoutPanel";
			MainTableLayoutPanel.Dock = DockStyle.Fill;
			MainTableLayoutPanel.Size = Size;
			MainTableLayoutPanel.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;

			MainTableLayoutPanel.ColumnCount = 2;
			MainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 350));
			MainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));

			MainTableLayoutPanel.RowCount = 2;
			MainTableLayoutPanel.RowStyles.Add(new RowStyle());
			MainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));

			_archiveVolumeListEditor.ApplySkin();
			_archiveVolumeListEditor.Dock = DockStyle.Fill;
			_archiveVolumeListEditor.Name = "ArchiveVolumeListEditor";

			_volumeListGroupBox.Dock = DockStyle.Fill;
			_volumeListGroupBox.Text = StringResources.ArchiveConfigurationDialog_HostTypeDescriptor_VolumesInformation;
			_volumeListGroupBox.Name = "VolumeListGroupBox";
			_volumeListGroupBox.AutoSize = false;
			_volumeListGroupBox.ContentPanel.AutoSize = false;
			_volumeListGroupBox.ContentPanel.Dock = DockStyle.Fill;
			_volumeListGroupBox.ContentPanel.Padding = new Padding(5);
			_volumeListGroupBox.ContentPanel.Controls.Add(_archiveVolumeListEditor);

			_volumeListGroupBox.Margin = new Padding(0, 10, 0, 0);

			MainTableLayoutPanel.Controls.Add(_volumeListGroupBox, 0, 1);

			_objectPropertiesGroup.Dock = DockStyle.Top;
			_objectPropertiesGroup.HeaderText = "";
			_objectPropertiesGroup.HeaderTextFont = FontFactory.MakeShortSpaceFont(8.25f, FontStyle.Bold, GraphicsUnit.Point, 1);
			_objectPropertiesGroup.Margin = new Padding(0);
			_objectPropertiesGroup.Name = "_objectPropertiesGroup";
			_objectPropertiesGroup.Size = new Size(350, 160);
			_objectPropertiesGroup.TabIndex = 0;
			_objectPropertiesGroup.SetControlToContainer(PropertyGrid);
			PropertyGrid.PropertySort = PropertySort.NoSort;

			MainTableLayoutPanel.Controls.Add(_objectPropertiesGroup, 0, 0);

			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.None;

			Controls.Add(MainTableLayoutPanel);
		}

		/// <summary>
		/// Gives subclasses a 1×20-pixel vertical line in the skin's border color to place between
		/// controls.
		/// </summary>
		protected Control CreateSeparatorControl()
		{
			var seperator = new Control
			{
				Anchor = AnchorStyles.Top | AnchorStyles.Bottom,
				Margin = new Padding(5, 3, 5, 2),
				Size = new Size(1, 20),
				BackColor = WinFormControlAppearanceSetter.Style.BorderColor
			};
			return seperator;
		}

		protected override void OnSkinApplied()
		{
			base.OnSkinApplied();
			// Initialize runs only after the base has applied the skin, and the appearance is set
			// once the controls it covers exist.
			Initialize();
			WinFormControlAppearanceSetter.SetAppearance(this);
		}

		private bool isPathAlreadyUsed(string sharePath)
		{
			// A domestic volume's path is its root folder, or the parent of its file when it has
			// no root folder. The comparison ignores case, so "\\SRV\share" matches "\\srv\Share".
			return DataSource.VolumeCollection.OfType<IArchiveDomesticVolume>()
				.Select(
					vol => vol.RootFolder != null
						? vol.RootFolder.Path
						: vol.File.ParentPath)
				.Any(filePath => string.Equals(filePath, sharePath, StringComparison.OrdinalIgnoreCase));
		}

		private void onSchemaChanged(ArchiveVolumeSchema schema)
		{
			// Local and SMB-share schemas share one lazily created picker, and the other schemas
			// share one cached drop-down button. The ValueChanged handler is therefore attached
			// only once, however often the schema changes.
			if (schema.IsLocal || schema.IsSmbShare)
			{
				if (_rootFolderPicker == null)
				{
					_rootFolderPicker = new RootFolderPicker();
					_rootFolderPicker.ValueChanged += rootFolderPicker_ValueChanged;
				}

				_archiveVolumeListEditor.AddButton = _rootFolderPicker;

				if (schema.IsLocal)
				{
					// Local archives can only choose from root folders not yet taken, so no
					// validator is needed here.
					_rootFolderPicker.DataSource = DataSource.FreeRootFolders;
					return;
				}

				if (schema.IsSmbShare)
				{
					_rootFolderPicker.DataSource = DataSource.FileSystem;
					// SMB shares browse the whole file system, so the validator rejects a folder
					// already used by a domestic volume by returning an error text; null accepts
					// the folder.
					_rootFolderPicker.Validator = (FileInfo folder) =>
					{
						if (isPathAlreadyUsed(folder.Path))
						{
							return StringResources.BaseArchiveEditor_FolderAlreadyUsed;
						}
						return null;
					};
				}
			}
			else
			{
				if (_objectVolumeAddButton == null)
				{
					var addButton = new DropDownButtonDisplayAdapter();
					addButton.DropDown += (s, e) =>
					{
						// The drop-down is closed at once; opening it serves only to create a
						// cloud volume.
						addButton.AdjustForCloseDropDown();
						DataSource.CreateNewCloudVolume();
					};
					_objectVolumeAddButton = addButton.DisplayControl;
				}
				_archiveVolumeListEditor.AddButton = _objectVolumeAddButton;
			}
		}
	}
}
