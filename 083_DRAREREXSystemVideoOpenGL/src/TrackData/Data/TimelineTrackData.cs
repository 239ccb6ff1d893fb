using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.OpenGL.TrackData.Data
{
  /// <summary>
  /// Реализация данных трека.
  /// </summary>
  public partial class TimelineTrackData : ITimelineTrackData
  {
    /// <summary>
    /// Each collection below is sorted by its begin time once, when the track is built.
    /// </summary>
    public ICameraAdapter Camera { get; }

    /// <summary>
    /// Архив с данными.
    /// </summary>
    public IEnumerable<IArchiveDataSource> Archives { get; }

    /// <summary>
    /// Границы архива.
    /// </summary>
    public TimeRange ArchiveBorders { get; }
    
    public Guid TrackId { get; }

    /// <summary>
    /// Коллекция временных промежутков записей.
    /// </summary>
    public IEnumerable<TimeRange> ArchiveRecordCollection { get; }

    /// <summary>
    /// Данные для построения тревог.
    /// </summary>
    public IEnumerable<ITimelineTrackAlertEventData> AlertCollection { get; }

    /// <summary>
    /// Данные для построения сработок детекторов.
    /// </summary>
    public IEnumerable<ITimelineTrackDetectorTriggeringData> DetectorTriggeringCollection { get; }

    #region ITimelineTrackData Members
    /// <summary>
    /// Данные для построения расширенных сигналов.
    /// </summary>
    public IEnumerable<ITimelineTrackAlertEventData> ExtendedCollection { get; }
    #endregion

    /// <summary>
    /// Инициализация нового экземпляра класса <see cref="TimelineTrackData"/>.
    /// </summary>
    /// <param name="trackId">Идентификатор трека шкалы времени.</param>
    /// <param name="camera">Камера.</param>
    /// <param name="archives">Архив базовой камеры.</param>
    /// <param name="borders">Граница архива.</param>
    /// <param name="archiveRecordCollection">Коллекция с временными отрезками записей.</param>
    /// <param name="trackAlertCollection">Данные для построения тревог.</param>
    /// <param name="detectorTriggeringCollection">Данные для построения сработок детекторов.</param>
    /// <param name="trackExtendedCollection">Данные для построения расширенных сигналов.</param>
    public TimelineTrackData(Guid trackId, ICameraAdapter camera, IEnumerable<IArchiveDataSource> archives, TimeRange borders,
      IEnumerable<TimeRange> archiveRecordCollection, IEnumerable<ITimelineTrackAlertEventData> trackAlertCollection,
      IEnumerable<ITimelineTrackDetectorTriggeringData> detectorTriggeringCollection,
      IEnumerable<ITimelineTrackAlertEventData> trackExtendedCollection)
    {
      ArchiveBorders = borders;
      // OrderBy is lazy: each enumeration re-sorts and re-reads the source sequence that was
      // passed in. Later changes to that source therefore show up here. A null argument only
      // throws at this line.
      ArchiveRecordCollection = archiveRecordCollection.OrderBy(o => o.Begin);
      AlertCollection = trackAlertCollection.OrderBy(o => o.Range.Begin);
      // OrderBy is a stable sort, so events with equal Begin keep the order they had in the
      // source.
      DetectorTriggeringCollection = detectorTriggeringCollection.OrderBy(o => o.Range.Begin);
      ExtendedCollection = trackExtendedCollection.OrderBy(o => o.Range.Begin);
      Camera = camera;
      Archives = archives;
      TrackId = trackId;
    }
  }
}
