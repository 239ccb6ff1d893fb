using System;
using Norvivio.Bl.Events;
using Norvivio.Bl.Bookmarks;
using Bookmark = Norvivio.Bl.Bookmarks.Bookmark;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.OpenGL.TrackData.Data
{
  /// <summary>
  /// Данные для построения тревоги.
  /// </summary>
  public class TrackAlertEventData : ITimelineTrackAlertEventData
  {
    public ICameraAdapter Camera { get; }

    /// <summary>
    /// Флаг выбранности сегмента для построения.
    /// </summary>
    public AlertState.Types.EState AlertState { get; }

    /// <summary>
    /// Флаг, показывающий, завершено ли событие тревоги.
    /// </summary>
    public bool IsEnded => AlertState != Norvivio.Bl.Events.AlertState.Types.EState.Begin
      && AlertState != Norvivio.Bl.Events.AlertState.Types.EState.Reaction;

    /// <summary>
    /// Временной промежуток.
    /// </summary>
    public TimeRange Range { get; }

    /// <summary>
    /// Идентификатор данных.
    /// </summary>
    public Guid EventGuid { get; }

    /// <summary>
    /// Тип сегмента.
    /// </summary>
    public SegmentType SegmentType { get; }

    /// <summary>
    /// Метка тревоги.
    /// </summary>
    public ITimelineTrackFlagData AlertFlag { get; }

    /// <summary>
    /// Закладка тревоги.
    /// </summary>
    public Bookmark Bookmark { get; }

    /// <summary>
    /// Инициализация экземпляра класса <see cref="TrackAlertEventData" />
    /// </summary>
    /// <param name="alertType">тип тревоги.</param>
    /// <param name="guid">ИД</param>
    /// <param name="timeRange">Временной промежуток тревоги.</param>
    /// <param name="segmentType">Тип тревоги.</param>
    /// <param name="alertFlag">Метка тревоги</param>
    /// <param name="bookmark">Закладка</param>
    public TrackAlertEventData(ICameraAdapter camera, AlertState.Types.EState alertType, Guid guid, TimeRange timeRange, SegmentType segmentType, 
      ITimelineTrackFlagData alertFlag, Bookmark bookmark)
    {
      Camera = camera;
      AlertState = alertType;
      Range = timeRange;
      EventGuid = guid;
      SegmentType = segmentType;
      AlertFlag = alertFlag;
      Bookmark = bookmark;
    }

    #region Implementation of IComparable<in TimelineTrackAlertEventData>
    /// <summary>
    /// Возвращает строку, представляющую текущий объект.
    /// </summary>
    /// <returns>
    /// Строка, представляющая текущий объект.
    /// </returns>
    /// <filterpriority>2</filterpriority>
    public override string ToString()
    {
      return $"[TrackAlertEventData]: AlertState={AlertState}, Range={Range.ToShortString()}, Guid={EventGuid}";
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
      var t = obj as TrackAlertEventData;
      // Identity is the EventGuid alone; the range and state are ignored. This matches GetHashCode
      // below.
      return t != null && t.EventGuid == EventGuid;
    }

    /// <summary>
    /// Служит хэш-функцией по умолчанию.
    /// </summary>
    /// <returns>
    /// Хэш-код для текущего объекта.
    /// </returns>
    public override int GetHashCode()
    {
      return HashCodeUtility.Hash(23, EventGuid);
    }

    /// <summary>
    /// Сравнение событий. Необходимо для корректного подбора дешифратора данных для дальнейшего преобразования в геометрию.
    /// </summary>
    /// <param name="other"></param>
    /// <returns>
    /// A value that indicates the relative order of the objects being compared. The return value has these meanings:
    /// Value Meaning
    /// Less than zero This object is less than the <paramref name="other"/> parameter.Zero This object is equal to <paramref name="other"/>. Greater than zero This object is greater than <paramref name="other"/>.
    /// </returns>
    public int CompareTo(ITimelineTrackAlertEventData other)
    {
      // Проверка входных данных.
      if (ReferenceEquals(other, null))
      {
        return 1;
      }
      // Equal Guids give 0. Otherwise the order is by begin time and then by Guid, so distinct
      // alerts are never reported as equal.
      if (Equals(other))
      {
        return 0;
      }

      // Равенство по времени
      var result = Range.Begin.CompareTo(other.Range.Begin);
      if (result != 0)
      {
        return result; // Просто выводим результат
      }

      // Равенство по идентификационному номеру
      return EventGuid.CompareTo(other.EventGuid);
    }
    #endregion
  }
}
