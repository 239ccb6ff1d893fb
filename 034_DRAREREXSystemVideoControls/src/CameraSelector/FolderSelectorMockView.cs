/*
 * Implements the folder selector view as a zero-size widget that holds no folders: it reports no
 * selection, no filter box and no open drop-down, and its methods do nothing.
 */
using System;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.CameraSelector;

namespace DRAREREX.System.Video.Controls.CameraSelector
{
	public class FolderSelectorMockView : Widget, IFolderSelectorView
	{
		public FolderSelectorMockView(IGraphicControlRenderer renderer, IUIControlsFactory factory)
			: base(renderer, factory.LayerFactory)
		{
			// With a zero size the widget occupies no area.
			Size = Size.Empty;
		}

		public IFolder SelectedFolder { get { return null; } }
		public bool IsSubFolderSelected { get { return false; } }

		/// <summary>
		/// This class raises none of these events.
		/// </summary>
		public event EventHandler SelectItemRequest;
		public event EventHandler SelectedFolderChanged;

		/// <summary>
		/// The only stored value here; setting it affects nothing else.
		/// </summary>
		public bool IsFolderSelectorAvailable { get; set; }

		public bool IsFolderSelectorDroppedDown { get { return false; } }
		public event EventHandler DropDownVisibleChanged;

		/// <summary>
		/// Builds a new ItemListView on every read, so items added through one read are gone by the
		/// next.
		/// </summary>
		public IItemCollection Items { get { return new ItemListView(false); } }

		/// <summary>
		/// Always reads as an empty string; assigned text is dropped.
		/// </summary>
		public string FilterText { get { return ""; } set { } }
		public bool IsVisibleFilterBox { get { return false; } }

		public event DataEventHandler<bool> FilterTextChanged;

		public void FilterBoxRequestFocus() { }

		public Rectangle FilterBoxBounds { get { return Rectangle.Empty; } }

		public bool OwnsControl(IMouseSupport control) { return false; }

		public void SelectItem(IItem item) { }

		public void UpdateConstraints() { }
	}
}
