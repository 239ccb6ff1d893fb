using System;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.OpenGL.TrackData.Data
{
  /// <summary>
  /// Данные для построения сработки детектора.
  /// </summary>
  public class TimelineTrackDetectorTriggeringData : ITimelineTrackDetectorTriggeringData
  {
    /// <summary>
    /// Инициализация экземпляра класса <see cref="TimelineTrackDetectorTriggeringData"/>.
    /// </summary>
    /// <param name="camera">
    /// Камера.
    /// </param>
    /// <param name="eventGuid">Идентификатор данных.</param>
    /// <param name="range">Промежуток времени.</param>
    /// <param name="detectorName">Имя детектора (в службе).</param>
    /// <param name="detectorDisplayName">Displayname детектора.</param>
    /// <param name="detectorEventType">Тип события детектора.</param>
    /// <param name="detectorType">Тип детектора.</param>
    /// <param name="detectorEventArgs">Детали для события детектора</param>
    public TimelineTrackDetectorTriggeringData(ICameraAdapter camera, Guid eventGuid, TimeRange range, string detectorName, string detectorDisplayName, 
      string detectorEventType, DetectorType detectorType, DetectorEventArgs detectorEventArgs)
    {
      Camera = camera;
      EventGuid = eventGuid;
      Range = range;
      // The detector name is the only argument checked here; a null or empty name throws.
      DetectorName = Guard.ArgumentNotNullOrEmpty(detectorName, "detectorName");
      DetectorDisplayName = detectorDisplayName;
      DetectorEventType = detectorEventType;
      DetectorType = detectorType;
      DetectorEventArgs = detectorEventArgs;
      // A detector trigger is always created with the Closed state and no segment type. IsEnded is
      // likewise fixed at true.
      AlertState = Norvivio.Bl.Events.AlertState.Types.EState.Closed;
      SegmentType = SegmentType.None;
    }

    public ICameraAdapter Camera { get; }

    public Norvivio.Bl.Events.AlertState.Types.EState AlertState { get; }

    public SegmentType SegmentType { get; set; }

    /// <summary>
    /// Всплывающая подсказка. Заголовок.
    /// </summary>
    public string TooltipTitle { get; set; }

    /// <summary>
    /// Всплывающая подсказка. Тело.
    /// </summary>
    public string TooltipText { get; set; }
    
    /// <summary>
    /// Метка тревоги.
    /// </summary>
    public ITimelineTrackFlagData AlertFlag { get; set; }

    /// <summary>
    /// Закладка тревоги.
    /// </summary>
    public Norvivio.Bl.Bookmarks.Bookmark Bookmark { get; set; }

    /// <summary>
    /// Сравнение событий. Необходимо для корректного подбора дешифратора данных для дальнейшего преобразования в геометрию.
    /// </summary>
    public int CompareTo(ITimelineTrackAlertEventData other)
    {
      // Проверка входных данных.
      if (ReferenceEquals(other, null))
      {
        // Any instance sorts after null.
        return 1;
      }
      // Equality means the same EventGuid and the same runtime type only. An alert event carrying
      // this same Guid still falls through to the time comparison.
      if (Equals(other))
      {
        return 0;
      }

      // Равенство по времени
      var result = Range.Begin.CompareTo(other.Range.Begin);
      // Events that start at the same moment are ordered by EventGuid, so the order never depends
      // on the position of items in the input.
      if (result != 0)
      {
        return result; // Просто выводим результат
      }

      // Равенство по идентификационному номеру
      return EventGuid.CompareTo(other.EventGuid);
    }

    #region ITimelineTrackDetectorTriggeringData Members

    /// <summary>
    /// Идентификатор данных.
    /// </summary>
    public Guid EventGuid { get; }

    /// <summary>
    /// Флаг, показывающий, завершено ли событие детектора. true, всегда.
    /// </summary>
    public bool IsEnded => true;

    /// <summary>
    /// Временной промежуток сработки детектора.
    /// </summary>
    public TimeRange Range { get; }

    /// <summary>
    /// Имя детектора (в службе).
    /// </summary>
    public string DetectorName { get; }

    /// <summary>
    /// Имя отображаемое детектора.
    /// </summary>
    public string DetectorDisplayName { get; }

    /// <summary>
    /// Тип события детектора.
    /// </summary>
    public string DetectorEventType { get; }

    /// <summary>
    /// Тип детектора.
    /// </summary>
    public DetectorType DetectorType { get; }

    /// <summary>
    /// Детали для события детектора.
    /// </summary>
    public DetectorEventArgs DetectorEventArgs { get; }

    /// <summary>
    /// Сравнение данных по времени и идентификатору.
    /// </summary>
    public int CompareTo(ITimelineTrackDetectorTriggeringData other)
    {
      // Проверка входных данных.
      if (ReferenceEquals(other, null))
      {
        return 1;
      }
      // Equal EventGuids give 0 even when the ranges differ. This lets BinarySearch in the
      // fragment merge find a duplicate event.
      if (Equals(other))
      {
        return 0;
      }

      // Равенство по времени
      var result = Range.Begin.CompareTo(other.Range.Begin);
      // Begin is the primary key and EventGuid only breaks ties, so two different events never
      // compare as 0.
      if (result == 0)
      {
        result = EventGuid.CompareTo(other.EventGuid);
      }

      return result;
    }

    /// <summary>
    /// Сравнение объектов.
    /// </summary>
    /// <param name="first">Первый объект для сравнения.</param>
    /// <param name="second">Второй объект для сравнения.</param>
    /// <returns>Результат сравнения.</returns>
    public static bool operator ==(TimelineTrackDetectorTriggeringData first, TimelineTrackDetectorTriggeringData second)
    {
      // This check uses ReferenceEquals, because calling == here would recurse into this operator.
      if (ReferenceEquals(first, null) && ReferenceEquals(second, null))
      {
        return true;
      }
      if (ReferenceEquals(first, null))
      {
        return false;
      }
      return first.equals(second);
    }

    /// <summary>
    /// Сравнение объектов.
    /// </summary>
    /// <param name="first">Первый объект для сравнения.</param>
    /// <param name="second">Второй объект для сравнения.</param>
    /// <returns>Результат сравнения.</returns>
    public static bool operator !=(TimelineTrackDetectorTriggeringData first, TimelineTrackDetectorTriggeringData second)
    {
      return !(first == second);
    }

    /// <summary>
    /// Определяет, равен ли указанный объект данному экземпляру.
    /// </summary>
    /// <returns>
    /// Значение true, если значение <paramref name="obj"/> равно значению данного экземпляра; в противном случае — значение false.
    /// </returns>
    /// <param name="obj">Объект, сравниваемый с данным экземпляром.</param>
    public override bool Equals(Object obj)
    {
      var other = obj as TimelineTrackDetectorTriggeringData;
      return other != null && equals(other);
    }

    /// <summary>
    /// Служит хэш-функцией по умолчанию.
    /// </summary>
    /// <returns>
    /// Хэш-код для текущего объекта.
    /// </returns>
    public override int GetHashCode()
    {
      // The hash is based on EventGuid only, which matches equals. Range and names can differ
      // between two equal objects.
      return HashCodeUtility.GetHashForObjects(EventGuid);
    }

    /// <summary>
    /// Возвращает строку, представляющую текущий объект.
    /// </summary>
    /// <returns>
    /// Строка, представляющая текущий объект.
    /// </returns>
    /// <filterpriority>2</filterpriority>
    public override string ToString()
    {
      return $"[TimelineTrackDetectorTriggeringData]: Range - {Range}";
    }

    #endregion

    /// <summary>
    /// Identity here is the EventGuid alone.
    /// </summary>
    private bool equals(TimelineTrackDetectorTriggeringData detectorTriggeringData)
    {
      if (ReferenceEquals(detectorTriggeringData, null))
      {
        return false;
      }
      return detectorTriggeringData.EventGuid == EventGuid;
    }
  }
}
