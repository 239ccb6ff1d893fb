/*
 * Selects and edits layouts in a layout selector and manages the default layout, exposing the
 * selected folder and menu visibility, and raising events for paging switches, alarmed-layout
 * resolution changes and default set or removed clicks.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.Controllers
{
    public partial interface ILayoutSelectorController
    {
        event DataEventHandler<int> LayoutPagingSwitched;
        event EventHandler AlarmedLayoutCameraStreamResolutionChanged;
        event EventHandler SetAsDefaultClicked;
        event EventHandler RemoveDefaultClicked;

        IFolder SelectedFolder { get; }

        bool IsLayoutMenuVisible { get; }

        void SetDefaultLayout(Guid id);

        void SetUsingDefaultLayout(bool allowed);

        void SetSelectedLayout(Guid id);

        CameraStreamResolution AlarmedLayoutCameraStreamResolution { get; }

        void SetLayoutPagingStatus(int isLayoutPagingActive);

        /// <summary>
        /// temporary defaults to false, so the new layout is not temporary unless the caller asks.
        /// </summary>
        void CreateLayoutFrom(ILayout layout, bool temporary = false);

        void StopEditing();

        bool IsCurrentLayoutChanged();

        void StartEditing();

        void UpdateLayoutMenu();
    }
}
