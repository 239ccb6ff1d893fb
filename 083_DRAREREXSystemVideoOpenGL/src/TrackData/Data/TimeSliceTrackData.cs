using System;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using Norvivio.Bl.Bookmarks;

namespace DRAREREX.System.Video.OpenGL.TrackData.Data
{
  /// <summary>
  /// Данные для построения слайса.
  /// </summary>
  public class TimeSliceTrackData : ITimelineTrackAlertEventData
  {
    public ICameraAdapter Camera { get; }

    /// <summary>
    /// Флаг выбранности сегмента для построения.
    /// </summary>
    public Norvivio.Bl.Events.AlertState.Types.EState AlertState { get; }

    /// <summary>
    /// Флаг, показывающий, завершено ли событие тревоги, нет смысла вызывать запрос у состояния дочернего класса.
    /// </summary>
    public bool IsEnded => true;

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

    public TimeSliceTrackData(ICameraAdapter camera, DateTime slice)
    {
      // Every time slice has the empty Guid, so slices are told apart by range and camera id, not
      // by EventGuid.
      Guid guid = Guid.Empty;

      Camera = camera;
      AlertState = Norvivio.Bl.Events.AlertState.Types.EState.Closed;
      // A slice is a zero-length range at a single instant.
      Range = new TimeRange(slice, slice);
      EventGuid = guid;
      SegmentType = SegmentType.Time;

      AlertFlag = new TrackFlagData(camera, FlagType.TimeSlice, slice, guid,
        StringResources.SliceFragmentTime_ToolTip_Text,
        "", "");

    }

    /// <summary>
    /// Возвращает строку, представляющую текущий объект.
    /// </summary>
    /// <returns>
    ///   Строка, представляющая текущий объект.
    /// </returns>
    /// <filterpriority>2</filterpriority>
    public override string ToString()
    {
      return $"[TimeSliceTrackData]: AlertState - {AlertState}, Range - {Range.ToShortString()}, Guid - {EventGuid}";
    }

    /// <summary>
    ///   Определяет, равен ли указанный объект данному экземпляру.
    /// </summary>
    /// <returns>
    ///   Значение true, если значение <paramref name="obj" /> равно значению данного экземпляра; в противном
    ///   случае — значение false.
    /// </returns>
    /// <param name="obj">Объект, сравниваемый с данным экземпляром.</param>
    public override bool Equals(Object obj)
    {
      var t = obj as TimeSliceTrackData;
      if (t == null)
      {
        return false;
      }
      // AlertFlag is always set by the constructor, so the CameraId lookup does not read a null
      // flag.
      return Range.Equals(t.Range) && AlertFlag.CameraId == t.AlertFlag.CameraId;
    }

    /// <summary>
    ///   Служит хэш-функцией по умолчанию.
    /// </summary>
    /// <returns>
    ///   Хэш-код для текущего объекта.
    /// </returns>
    public override int GetHashCode()
    {
      return HashCodeUtility.GetHashForObjects(Range, AlertFlag.CameraId);
    }

    /// <summary>
    ///   Сравнение событий. Необходимо для корректного подбора дешифратора данных для дальнейшего преобразования в геометрию.
    /// </summary>
    /// <param name="other"></param>
    /// <returns>
    ///   A value that indicates the relative order of the objects being compared. The return value has these meanings: Value
    ///   Meaning Less than zero This object is less than the <paramref name="other" /> parameter.Zero This object is equal to
    ///   <paramref name="other" />. Greater than zero This object is greater than <paramref name="other" />.
    /// </returns>
    public int CompareTo(ITimelineTrackAlertEventData other)
    {
      // Any other alert type sorts before a slice, whatever its time.
      var realOther = other as TimeSliceTrackData;
      if (realOther == null)
      {
        return 1;
      }

      // Slices are grouped by camera first and by time second. This differs from the other event
      // types, which compare by time first.
      int result = AlertFlag.CameraId.CompareTo(realOther.AlertFlag.CameraId);

      if (result == 0)
      {
        return Range.Begin.CompareTo(realOther.Range.Begin);
      }
      
      return result;
    }
  }
}
