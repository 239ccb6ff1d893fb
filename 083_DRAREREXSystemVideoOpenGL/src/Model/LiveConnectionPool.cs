using System;
using System.Collections.Concurrent;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;
using DRAREREX.BusinessLayer.NblServices.MonitorContainer;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.OpenGL.Model
{
  /// <summary>
  /// Хранилище NGP коннектов
  /// </summary>
  public class LiveConnectionPool : IDisposable
  {
    /// <summary>Лог</summary>
    private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<LiveConnectionPool>();
    /// <summary>
    /// Контейнер
    /// </summary>
    private readonly IMonitorContainer _ngpContainer;

    /// <summary>
    /// Словарь устройств
    /// </summary>
    private readonly ConcurrentDictionary<int, LiveConnection> _existingConnections =
      new ConcurrentDictionary<int, LiveConnection>();

    /// <summary>
    /// мап NGP-viewport-id -> internal-viewport-id
    /// </summary>
    private readonly ConcurrentDictionary<int, int> _ngpToInternalViewportIdMap =
      new ConcurrentDictionary<int, int>();

    /// <summary>
    /// Конструктор
    /// </summary>
    /// <param name="ngpContainer">Ссылка на NGP-контейнер для мультимедиа-коннтектов</param>
    public LiveConnectionPool(IMonitorContainer ngpContainer)
    {
      // The container is required. It supplies the viewport ids and backs every connection.
      _ngpContainer = Guard.ArgumentNotNull(ngpContainer, nameof(ngpContainer));
    }

    /// <summary>
    /// Получить коннектор для заданного источника, если есть, или создать новый, если нет
    /// </summary>
    /// <param name="data">Видеодата</param>
    /// <param name="internalId">Viewport ID, который нужно вернуть коннектору</param>
    /// <param name="streamParams">Параметры потока</param>
    /// <returns>Вновь созданный или существующий коннектор</returns>
    public LiveConnection GetConnection(VideoData data, int internalId, VideoStreamParams streamParams)
    {
      // If the camera has no channel for this access point, nothing is created and null is
      // returned.
      IGrabberChannel currentdevice = data.CameraAdapter?.GetVideoChannel(streamParams.AccessPoint);
      if (currentdevice == null)
        return null;

      // This gives -1 when the internal id is unknown, and the lookup below then misses.
      int nepId = getNgpViewportIdForInternalId(internalId);

      if (!_existingConnections.TryGetValue(nepId, out var availableConnection))
      {
        try
        {
          // A new connection always gets a fresh viewport id from the container. A previous id is
          // not reused here.
          nepId = _ngpContainer.GetNextViewportId();
          var grabberChannelWithQuality = new GrabberChannelWithQuality(currentdevice, streamParams.AccessPoint, streamParams.Resolution);
          availableConnection = new LiveConnection(_ngpContainer, grabberChannelWithQuality, nepId,
            data.CameraAdapter);

          // Connect runs before pooling, so if it throws, the connection is not stored or mapped.
          // The exception is logged at debug level, and the constructed connection is still
          // returned.
          availableConnection.Connect(streamParams.ScreenSize, streamParams.ViewPortSize,
            streamParams.GreenStreamRatio);

          _existingConnections.TryAdd(nepId, availableConnection);
          // The id map is written after the connection is stored. Lookups by internal id go
          // through this map.
          _ngpToInternalViewportIdMap[nepId] = internalId;
        }
        catch (Exception ex)
        {
          Log.Debug(ex, "AddNewConnection exception");
        }
      }

      return availableConnection;
    }

    /// <summary>
    /// Удалить коннект
    /// </summary>
    /// <param name="internalId">Внутренний ViewportId соединения</param>
    /// <returns>Null, id такого коннекта нет или коннект, если он удален</returns>
    public LiveConnection RemoveConnection(int internalId)
    {
      //Viewport.Id связан с индексом камеры дерева логонтьектов, однако созданные соединения висят всегда,
      //просто в обычном состоянии временно убиваются для освобождения ресурсов. При возвращении на камеру
      //соединение создается вновь. А ID можно переиспользовать для других камер

      int viewportId = getNgpViewportIdForInternalId(internalId);
      // An unknown internal id means there is nothing to remove.
      if (viewportId == -1)
        return null;

      // The map entry is dropped only when a connection was actually removed.
      if (_existingConnections.TryRemove(viewportId, out var availableConnection))
      {
        _ngpToInternalViewportIdMap.TryRemove(viewportId, out _);
        return availableConnection;
      }

      return null;
    }

    /// <summary>
    /// Освобождение всех соединений
    /// </summary>
    public void Dispose()
    {
      // ConcurrentDictionary.Values returns a snapshot, so RemoveConnection can change the map
      // during the loop. One failing connection is logged and does not stop the others.
      _ngpToInternalViewportIdMap.Values.ForEach(internalId =>
      {
        try
        {
          ((MultimediaConnection) RemoveConnection(internalId))?.Dispose();
        }
        catch (Exception ex)
        {
          Log.Error(ex, $"RemoveConnection failed, viewport id - {internalId}");
        }
      });
      // Clearing both collections also drops any connections that have no map entry.
      _ngpToInternalViewportIdMap.Clear();
      _existingConnections.Clear();
    }

    /// <summary>
    /// Найти точку подключения камеры, когда известен ID вьюпорта
    /// </summary>
    /// <param name="ngpViewportId">ID вьюпорта для поиска</param>
    /// <param name="streamResolution">Разрешение видеопотока</param>
    /// <returns>Точка подключения</returns>
    public IGrabberChannel GetSourceBy(int ngpViewportId, out CameraStreamResolution streamResolution)
    {
      // The out value stays at its default when the viewport id is not pooled.
      streamResolution = default(CameraStreamResolution);
      if (!_existingConnections.TryGetValue(ngpViewportId, out var cConnection))
        return null;
      
      streamResolution = cConnection.ChannelQuality.StreamResolution;
      return cConnection.ChannelQuality.GrabberChannel;
    }

    /// <summary> Поиск NGP-viewport-id по internal-viewport-id </summary>
    /// <param name="internalViewportId">internal-viewport-id ид</param>
    /// <returns>Ngp ид или -1</returns>
    private int getNgpViewportIdForInternalId(int internalViewportId)
    {
      // This is a linear scan over a snapshot. If several ids map to the same internal id, the
      // first one found is returned.
      foreach (var pair in _ngpToInternalViewportIdMap.ToArray())
      {
        if (pair.Value == internalViewportId)
          return pair.Key;
      }

      return -1;
    }
  }
}
