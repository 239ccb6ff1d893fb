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
        OnlyMap = MapOnly
    }
}
