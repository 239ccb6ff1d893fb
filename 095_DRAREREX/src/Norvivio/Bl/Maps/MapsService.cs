using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Maps {

  /// <summary>
  /// Тип карты
  /// </summary>
  public enum EMapType {
    /// <summary>
    ///Растровая: rectangle
    /// </summary>
    [pbr::OriginalName("MAP_TYPE_RASTER")] MapTypeRaster = 0,
    /// <summary>
    /// Географическая: WMTS
    /// </summary>
    [pbr::OriginalName("MAP_TYPE_GEO")] MapTypeGeo = 1,
    [pbr::OriginalName("MAP_TYPE_GEO", PreferredAlias = false)] MapGeo = 1,
  }

  /// <summary>
  /// Тип информации на карте
  /// </summary>
  public enum EViewMode {
    /// <summary>
    ///Только метаданные: карта и маркеры устройств
    /// </summary>
    [pbr::OriginalName("VIEW_MODE_ONLY_META")] ViewModeOnlyMeta = 0,
    /// <summary>
    ///Метаданные и поведение: карта, маркеры устройств и маркеры событий
    /// </summary>
    [pbr::OriginalName("VIEW_MODE_FULL")] ViewModeFull = 1,
    [pbr::OriginalName("VIEW_MODE_ONLY_META", PreferredAlias = false)] PropsOnly = 0,
    [pbr::OriginalName("VIEW_MODE_FULL", PreferredAlias = false)] MapFull = 1,
    // older contract's name, for its callers (038 DomainComponentCollections.ComponentChangesLayoutsAndMaps.cs)
    [pbr::OriginalName("VIEW_MODE_FLAT")] Flat = 2,
  }
}
