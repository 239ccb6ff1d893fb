/*
 * Holds the shared part of a folder picker view: a filter text box that is always present and a
 * tree drop-down of folders. The drop-down is added only when it is available and has at least two
 * entries. Subclasses decide placement and size through SetConstraints and GetViewSize, which run
 * after skinning and whenever the drop-down is added or removed. Whether the drop-down is shown is
 * rechecked only by SelectItem, UpdateConstraints and the IsFolderSelectorAvailable setter.
 * Selection, opening and closing of the drop-down, filter changes, and Tab or Return in the filter
 * box are re-raised as this view's events.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.Editor;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.CameraSelector;
using Size = System.Drawing.Size;
using Rectangle = System.Drawing.Rectangle;
using static DRAREREX.Framework.Utility.CallHelper;

namespace DRAREREX.System.Video.Controls.CameraSelector
{
	public abstract class FolderSelectorView : Widget, IFolderSelectorView
	{
		protected readonly TreeComboBox _folderSelector;
		protected readonly FilterTextBox _filterBox;

		/// <summary>
		/// Starts true, so until a caller turns it off, the drop-down's presence depends only on
		/// its entry count.
		/// </summary>
		private bool _isFolderSelectorAvailable = true;

		#region Constructor

		public FolderSelectorView(IGraphicControlRenderer renderer, IUIControlsFactory factory)
			: base(renderer, factory.LayerFactory)
		{
			_folderSelector = new TreeComboBox
				{
					NeedFilter = true, NeedSelection = true
				};

			// The drop-down sits on the factory's top layer rather than this widget's, which is
			// why OwnsControl asks it separately.
			_folderSelector.Layer = factory.LayerFactory.GetTopLayer();
			_folderSelector.ItemSelected += (sender, args) => CallHelper.Call(SelectedFolderChanged, this);
			_folderSelector.DropDown += folderSelector_DropDown;
			// Opening and closing go to the same handler, so DropDownVisibleChanged fires for both
			// without saying which one happened.
			_folderSelector.DropDownClosed += folderSelector_DropDown;

			_filterBox = new FilterTextBox(renderer, factory);
			_filterBox.KeyDown += textBox_KeyDown;
			_filterBox.FilterTextChanged += filterBox_FilterTextChanged;
			// Unlike the folder drop-down, the filter box stays a child at all times.
			Controls.Add(_filterBox);
			// OnSkinApplied and UpdateConstraints cast Layout back to SpringLayout, so subclasses
			// must keep this layout type.
			Layout = new SpringLayout();
		}

		private void filterBox_FilterTextChanged(object sender, DataEventArgs<bool> e)
		{
			// Passes the filter box's flag on unchanged.
			CallHelper.Call(this, FilterTextChanged, e.Data);
		}

		#endregion Constructor

		#region Overrides

		public int FieldsIndent { get; set; }
		/// <summary>
		/// Must be set before the skin is applied, because OnSkinApplied copies it to the
		/// drop-down.
		/// </summary>
		public Size FolderSelectorSize { get; set; }

		protected override void OnSkinApplied()
		{
			base.OnSkinApplied();
			_folderSelector.Size = FolderSelectorSize;
			SetConstraints((SpringLayout)Layout);
		}

		#region IFolderSelectorView Members

		public void FilterBoxRequestFocus()
		{
			_filterBox.RequestFocus();
		}

		public string FilterText
		{
			get { return _filterBox.FilterText; }
			set { _filterBox.FilterText = value; }
		}

		public bool IsVisibleFilterBox { get { return _filterBox.IsVisible; } }

		public Rectangle FilterBoxBounds { get { return _filterBox.Bounds; } }

		public IItemCollection Items
		{
			get { return _folderSelector.Items; }
		}

		public event EventHandler SelectItemRequest;
		public event EventHandler SelectedFolderChanged;
		public event EventHandler FolderChanged;
		public event EventHandler DropDownVisibleChanged;

		public event DataEventHandler<bool> FilterTextChanged;

		public IFolder SelectedFolder
		{
			get { return (_folderSelector.SelectedData as IFolder); }
		}

		public bool IsSubFolderSelected
		{
			// True when the selection is not a top-level item, that is, when a nested folder is
			// selected. With items [Root], selecting Root gives false, selecting a child of Root
			// gives true, and no selection gives false.
			get
			{
				var selected = _folderSelector.Selected;
				return selected != null && _folderSelector.Items.All(item => item != selected);
			}
		}

		public bool IsFolderSelectorDroppedDown { get; }

		public bool IsFolderSelectorAvailable
		{
			get { return _isFolderSelectorAvailable; }
			set
			{
				// Only an actual change re-runs UpdateConstraints.
				if (_isFolderSelectorAvailable == value)
					return;
				_isFolderSelectorAvailable = value;
				UpdateConstraints();
			}
		}

		public void SelectItem(IItem item)
		{
			_folderSelector.Selected = item;
			// A single top-level item is expanded so its subfolders are visible straight away.
			if (_folderSelector.Items.Count == 1)
				_folderSelector.Items[0].As<TreeItem>().Expand();

			// Selection can follow a refill of the items, so the drop-down's presence is rechecked
			// here.
			UpdateConstraints();
		}

		protected abstract void SetConstraints(SpringLayout layout);
		#endregion IFolderSelectorView Members

		public bool OwnsControl(IMouseSupport control)
		{
			// The drop-down's content lives on the top layer and is not a descendant of this
			// widget, so the drop-down is asked separately.
			return control.IsAncestor(this, true) || _folderSelector.OwnsControl(control);
		}

		#endregion Overrides

		#region Private members

		public void UpdateConstraints()
		{
			// Take(2) stops after two entries instead of counting the whole tree. With a single
			// entry the drop-down stays hidden even when it is available.
			bool isFolderSelectorVisible = IsFolderSelectorAvailable && _folderSelector.Items.AllItems().Take(2).Count() == 2;

			var isFolderSelectorAdded = Controls.Contains(_folderSelector);

			// When the drop-down's membership in Controls already matches, nothing changes, so
			// size and constraints are recomputed only on a switch.
			if (isFolderSelectorVisible == isFolderSelectorAdded)
				return;

			if (isFolderSelectorVisible)
				Controls.Add(_folderSelector);
			else
				Controls.Remove(_folderSelector);

			// The subclass supplies the size for the new state, then the constraints are rebuilt
			// for the changed set of children.
			Size = GetViewSize(isFolderSelectorVisible);
			SetConstraints((SpringLayout)Layout);
		}

		protected abstract Size GetViewSize(bool isFolderSelectorAvailable);


		private void folderSelector_DropDown(object sender, EventArgs e)
		{
			CallHelper.Call(this, DropDownVisibleChanged);
		}

		private void textBox_KeyDown(object sender, KeyEventArgs e)
		{
			var keyCode = e.KeyCode;
			switch (keyCode)
			{
				case Keys.Tab:
				case Keys.Return:
					// Tab and Return are marked handled so they go no further, and both ask the
					// owner to pick the current item through SelectItemRequest; other keys pass
					// through untouched.
					e.Handled = true;
					CallHelper.Call(this, SelectItemRequest);
					break;
			}
		}

		#endregion Private members
	}
}
