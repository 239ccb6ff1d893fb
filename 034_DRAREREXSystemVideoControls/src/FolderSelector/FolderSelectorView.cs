/*
 * Wraps a filterable tree combo box and decides whether it appears. The combo box is built once in
 * the constructor, and its selection, opening and closing are raised again as
 * SelectedFolderChanged and DropDownVisibleChanged. UpdateConstraints runs after availability
 * changes and after each SelectItem. It adds the combo box only when the selector is available and
 * has at least two items, then asks the subclass for the view size and the edge constraints.
 * Applying the skin sets FolderSelectorSize on the combo box and repeats the constraint step.
 */
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.System.Video.Contracts.Controls.FolderSelector;
using DRAREREX.Framework.Utility;
using System;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.LayoutManager;

namespace DRAREREX.System.Video.Controls.FolderSelector
{
	public abstract class FolderSelectorView : Widget, IFolderSelectorView
	{
		protected TreeComboBox FolderSelector { get; }

		protected FolderSelectorView(IGraphicControlRenderer renderer, IUIControlsFactory factory)
			: base(renderer, factory.LayerFactory)
		{

			FolderSelector = new TreeComboBox { NeedFilter = true, NeedSelection = true} ;
			// The combo box goes on the layer the factory reports as the top layer, not on this
			// widget's own layer.
			FolderSelector.Layer = factory.LayerFactory.GetTopLayer();
			FolderSelector.ItemSelected += (sender, args) => CallHelper.Call(SelectedFolderChanged, this);
			FolderSelector.DropDown += folderSelector_DropDown;
			// Opening and closing share one handler, so listeners read IsFolderSelectorDroppedDown
			// to tell which happened.
			FolderSelector.DropDownClosed += folderSelector_DropDown;
			FolderSelector.SetStyle(new Style().Set((ItemListView l) => l.Image = "dialogsWnd_center"));
			Layout = new SpringLayout();
		}

		public int FieldsIndent
		{ get; set; }

		public Size FolderSelectorSize
		{ get; set; }

		protected override void OnSkinApplied()
		{
			base.OnSkinApplied();
			FolderSelector.Size = FolderSelectorSize;
			// Before the first UpdateConstraints the combo box is not in Controls, so
			// SetConstraints implementations check Controls.Contains first.
			SetConstraints((SpringLayout)Layout);
		}

		protected abstract void SetConstraints(SpringLayout layout);

		public IItemCollection Items { get { return FolderSelector.Items; } }

		public event EventHandler SelectedFolderChanged;

		public event EventHandler DropDownVisibleChanged;

		public IFolder SelectedFolder { get { return FolderSelector.SelectedData as IFolder; } }

		public bool IsFolderSelectorDroppedDown { get { return FolderSelector.IsDroppedDown; } }
		
		private bool _isFolderSelectorAvailable = true;
		
		public bool IsFolderSelectorAvailable
		{
			get
			{
				return _isFolderSelectorAvailable;
			}
			set
			{
				// Assigning the same value returns early and skips the relayout.
				if (_isFolderSelectorAvailable == value)
				{
					return;
				}
				_isFolderSelectorAvailable = value;
				UpdateConstraints();
			}
		}

		public void SelectItem(IItem item)
		{
			FolderSelector.Selected = item;
			if (FolderSelector.Items.Count == 1)
			{
				// When there is a single top-level item, that tree item is expanded.
				FolderSelector.Items[0].As<TreeItem>().Expand();
			}
			UpdateConstraints();
		}

		public bool OwnsControl(IMouseSupport control)
		{
			// True for this widget or any of its descendants, and also for any control the combo
			// box reports as its own.
			return control.IsAncestor(this, true) || FolderSelector.OwnsControl(control);
		}

		public void UpdateConstraints()
		{
			// Take(2) stops the enumeration after two items. If AllItems yields one item, the
			// selector is hidden even when it is available; two or more items show it.
			var visible = _isFolderSelectorAvailable && FolderSelector.Items.AllItems().Take(2).Count() == 2;
			if (visible)
			{
				Controls.Add(FolderSelector);
			}
			else
			{
				Controls.Remove(FolderSelector);
			}
			Size = GetViewSize(visible);
			SetConstraints((SpringLayout)Layout);
		}

		protected abstract Size GetViewSize(bool isFolderSelectorAvailable);

		private void folderSelector_DropDown(object sender, EventArgs e)
		{
			CallHelper.Call(this, DropDownVisibleChanged);
		}
	}
}
