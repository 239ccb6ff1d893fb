/*
 * Presenter contract for the layout selector drop-down button and its menu. User actions leave it
 * as events, some plain and some carrying a Guid, bool, int or resolution. State flows back in
 * through SetMenuState, the Update and Set methods, and the settable properties. It is disposable
 * and exposes the drop-down button it works with.
 */
using System;
using System.Collections.Generic;
using Norvivio.Bl.Layout;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.DropDownButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.LayoutSelector {
    public interface ILayoutSelectorButtonPresenter : IDisposable {
        event EventHandler MenuShowing;
        /// <summary>
        /// Carries a bool with the click, rather than raising separate live and archive events.
        /// </summary>
        event DataEventHandler<bool> LiveArchButtonClicked;
        event EventHandler SearchButtonClicked;
        event EventHandler BookmarkListButtonClicked;
        event EventHandler ChangeBroadcasting;
        event EventHandler RevertChanges;
        event EventHandler DeleteReorderLayoutsItemClicked;
        event EventHandler CreateLayoutCopyItemClicked;
        event EventHandler SaveChanges;
        event EventHandler CreateMapItemClicked;
        event EventHandler EditModeItemClicked;
        event DataEventHandler<Guid> CreateNewLayoutItemClicked;
        event DataEventHandler<Guid> AlarmLayoutGuidChanged;
        event DataEventHandler<Guid> FavoriteLayoutGuidChanged;
        event DataEventHandler<Guid> DynamicLayoutGuidChanged;
        /// <summary>
        /// Carries an int; SetLayoutPagingStatus likewise takes an int even though its parameter
        /// name has an is prefix.
        /// </summary>
        event DataEventHandler<int> LayoutPagingSwitched;

        /// <summary>
        /// Because this is a List, anyone holding the reference can change its contents without
        /// going through the setter.
        /// </summary>
        List<Slideshow> SlideShowLayouts { get; set; }

        IDropDownButton DropDownMenuButton { get; }
        bool IsButtonVisible { get; set; }
        event EventHandler DeleteMapItemClicked;
        event EventHandler AutoZoomItemClicked;
        event EventHandler FitScreenItemClicked;
        event DataEventHandler<CameraStreamResolution> ResolutionChanged;
        /// <summary>
        /// Plain EventHandler with no payload; the presenter receives the for-alarm and alarm-mode
        /// states through UpdateForAlarmItem and UpdateAlarmModeItem.
        /// </summary>
        event EventHandler IsForAlarmChanged;
        event EventHandler IsAlarmModeChanged;
        event EventHandler AlarmedLayoutCameraStreamResolutionChanged;

        event EventHandler SetAsDefaultClicked;
        event EventHandler RemoveDefaultClicked;
        event EventHandler FreeAllCellsClicked;

        event EventHandler ShareLayoutClicked;
        /// <summary>
        /// Read-only; AlarmedLayoutCameraStreamResolutionChanged carries no data, so the current
        /// value is available only by reading this property.
        /// </summary>
        CameraStreamResolution AlarmedLayoutCameraStreamResolution { get; }
        void SetDeleteMapItemVisibility(bool isVisible);
        void SetAutoZoomWorking(bool isWorking);

        /// <summary>
        /// All nine bool flags and the one string are required, so each call restates every
        /// permission and mode together with the layout manager.
        /// </summary>
        void SetMenuState(DRAREREX.BusinessLayer.Contracts.ILayoutManager layoutManager,
            bool isEditingMode,
            bool isEditingAllowed,
            bool isChangingLayoutsAllowed,
            bool isShareLayoutAllowed,
            bool isEditingMapAllowed,
            bool isDeleteMode,
            bool broadcastingItemVisible,
            string broadcastingItemText,
            bool isDefaultLayoutSelected,
            bool canUseDefaultLayout);

        void SetLayoutPagingStatus(int isLayoutPagingActive);
        /// <summary>
        /// Takes the same visibility and text pair that SetMenuState receives.
        /// </summary>
        void UpdateBroadcastingItem(bool isVisible, string text);

        void UpdateForAlarmItem(bool isForAlarm);
        void UpdateAlarmModeItem(bool isAlarmMode);
        
        void UpdateTopButtonsState(
            bool live,
            bool arch,
            bool search,
            bool bookmarkList,
            IEnumerable<IVideoChannel> channels,
            int archiveSwitchLimit,
            MonitorViewMode monitoringMode);

        void UpdateLayoutSortMode(LayoutSortMode layoutSortMode);
    }
}
