/*
 * Declares a folder-picker graphic control. Callers read the selected IFolder and the item
 * collection, pick an item through SelectItem, and subscribe to two events: one for
 * selected-folder changes and one for drop-down visibility.
 */
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility.CustomUIA;

using System;

namespace DRAREREX.System.Video.Contracts.Controls.FolderSelector {

    public interface IFolderSelectorView : IGraphicControl {

        event EventHandler SelectedFolderChanged;

        event EventHandler DropDownVisibleChanged;

        /// <summary>
        /// The selected folder is read-only here, so selection goes through SelectItem with an
        /// IItem rather than through a setter.
        /// </summary>
        IFolder SelectedFolder { get; }

        IItemCollection Items { get; }

        /// <summary>
        /// Whether the drop-down list is shown now.
        /// </summary>
        bool IsFolderSelectorDroppedDown { get; }

        bool IsFolderSelectorAvailable { get; set; }

        bool OwnsControl(IMouseSupport control);

        void UpdateConstraints();

        void SelectItem(IItem item);
    }
}
