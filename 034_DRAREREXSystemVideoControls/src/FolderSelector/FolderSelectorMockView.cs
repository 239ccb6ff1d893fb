/*
 * Stands in for a folder selector view while showing nothing. Its size is empty, the selected
 * folder is always null, the drop-down always reads as closed and no mouse control is claimed.
 * Item selection and constraint updates do nothing, and only IsFolderSelectorAvailable stores a
 * value.
 */
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.System.Video.Contracts.Controls.FolderSelector;
using System;
using System.Drawing;

namespace DRAREREX.System.Video.Controls.FolderSelector
{
	public class FolderSelectorMockView : Widget, IFolderSelectorView
	{
		public FolderSelectorMockView(IGraphicControlRenderer renderer, IUIControlsFactory factory)
			: base(renderer, factory.LayerFactory)
		{
			Size = Size.Empty;
		}

		public IFolder SelectedFolder { get { return null; } }

		public bool IsFolderSelectorAvailable
		{ get; set; }

		/// <summary>
		/// Each read builds a new item list, so items added through one returned collection are not
		/// seen on the next read.
		/// </summary>
		public IItemCollection Items { get { return new ItemListView(false, "Button.ItemsBackground"); } }

		public bool IsFolderSelectorDroppedDown { get { return false; } }

		public event EventHandler SelectedFolderChanged;

		public event EventHandler DropDownVisibleChanged;

		public bool OwnsControl(IMouseSupport control)
		{
			return false;
		}

		public void SelectItem(IItem item)
		{ }

		public void UpdateConstraints() { }
	}
}
