using System;

namespace DRAREREX.BusinessLayer.Contracts
{
    /// <summary>
    /// Serializable, so renaming or reordering members changes stored values.
    /// </summary>
    [Serializable]
    public enum MapViewMode
    {
        LayoutOnly,
        MapAndLayout,
        MapOnly,
        Immersion,
        // Names the layout and map managers use: a map alone, a map shown with the layout, a layout planned on its map.
        Only = MapOnly,
        Present = MapAndLayout,
        Planned = MapAndLayout,
        // The video walls' name for a layout that shows no map.
        Invisible = LayoutOnly,
        // The video monitor view's names (046 MapButtonExtender): the map alone on the screen, the map screen closed.
        FullscreenMap = MapOnly,
        CloseMapScreen = LayoutOnly,
        // The map views' names (101 HideMapForSearchingModeStrategy): the map shown with the layout, the immersion mode.
        BothLayoutAndMap = MapAndLayout,
        ImmersionMode = Immersion,
        // The zoom controllers' names (034): the map shown with the layout
        MapView = MapAndLayout,
        // older contract's names, for their callers (034 SelectedControlZoomController): a channel opened from
        // the map, the map of all cameras
        ChannelView = 4,
        AllCamerasMapView = 5,
        // The search results' name (119 SearchResultController) for a layout shown without a map
        None = LayoutOnly,
        // The alert panel's name (119 AlertPanelContainerController) for the map alone
        OnlyMap = MapOnly,
        // The form's names (046 Controllers/BaseFormController, FormExtenders/AlertPanelExtender): the layout
        // without a map, and the GIS or globe map alone on the screen
        Normal = LayoutOnly,
        FullscreenGis = MapOnly,
        FullscreenEarth = MapOnly,
        // The message board's names (119 MessageBoardController) for its map modes: the camera's immersion
        // and the map alone
        EZoom = Immersion,
        ElectronicMap = MapOnly,
        // The auto zoom's name (101 AutoZoomOnAlert) for the map's interior alone
        InteriorOnly = MapOnly,
        // The layout switcher's names (046 LayoutSwitcher/LayoutSwitcher): the map alone, the map full screen, and
        // the cells without the map (the state the map toggle leaves when it hides the map)
        Fullscreen = MapOnly,
        MapPrimary = MapOnly,
        CellPrimary = LayoutOnly,
        // older contract's names, for their callers (101 MarkerStateExtensions): the monitor's live, play and
        // playback modes
        Capture = 6,
        Play = 7,
        Playback = 8,
        // The zoom indicator's names (042 MapZoomIndicatorPresenter): the map full screen, and (older contract's name)
        // a map that failed to show
        FullScreenMap = MapOnly,
        Error = 9,
        // older contract's name, for its caller (042 MapVisibleArea): the map seen from straight above
        Plan = 10,
        // older contract's names, for their callers (042 CameraVideoFrameInclineChangeByDragging,
        // VideoCameraMarkerEntity): a 360-degree image, and the indoor immersion with the camera on the floor
        Image360 = 11,
        IndoorImmersionOnFloor = 12
    }
}
