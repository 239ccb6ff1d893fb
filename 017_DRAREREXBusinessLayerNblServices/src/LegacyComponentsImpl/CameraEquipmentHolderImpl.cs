/*
 * Builds a camera's equipment lists from its domain model. Each protected getter projects one of
 * the camera's collections into an implementation object that is given the shared root container
 * and usually the camera's access point. Video channels normally come from the camera's video
 * streams, but a camera with no streams, full access and archive bindings gets channels built from
 * the distinct video media sources in those bindings. Because the getters use deferred LINQ, each
 * enumeration creates new wrapper objects.
 */
using Norvivio.Bl.Domain;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.NblServices.Domain.Archive;
using DRAREREX.BusinessLayer.NblServices.Equipment;
using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl
{
   internal class CameraEquipmentHolderImpl : BaseEquipmentHolder
   {
      #region fields

      private readonly Camera _camera;
      private readonly IRootContainer _root;

      #endregion

      #region constructor

      /// <summary>
      /// Конструктор описывающий устройство мониторинга оборудования на сервере
      /// </summary>
      /// <param name="camera"></param>
      /// <param name="root"></param>
      public CameraEquipmentHolderImpl(Camera camera, IRootContainer root)
      {
         _camera = camera;
         _root = root;
      }

      #endregion

      #region protected members

      /// <inheritdoc />
      protected override IEnumerable<IGrabberChannel> GetVideoSources()
      {
         // Order matters: any binding-derived channels are added first, then the stream-based
         // ones.
         var result = new List<IGrabberChannel>();

         // пока для архиваов с типом доступа 15 строим сурсы для видео и на основе ArchiveBindings
         if (_camera.VideoStreams.Count == 0 && _camera.CameraAccess == Norvivio.Bl.Security.ECameraAccess.CamAccessFull && _camera.ArchiveBindings.Count > 0)
         {
            // The bindings are flattened into their sources, and only sources whose mimetype
            // starts with "video" are kept. Distinct then yields one channel per media source,
            // even when several archives record it.
            result.AddRange(_camera.ArchiveBindings
               .SelectMany(o => o.Sources)
               .Where(oo => oo.Mimetype.StartsWith("video"))
               .Select(ooo => ooo.MediaSource)
               .Distinct()
               .Select(ap => new GrabberChannelImpl(ap, _camera.AccessPoint, _camera.ArchiveBindings, _root)));
         }

         // When the branch above has run, VideoStreams is empty, so this adds nothing. The two
         // sources of channels are therefore never mixed.
         result.AddRange(_camera.VideoStreams.Select(vs => new GrabberChannelImpl(vs.StreamAcessPoint, _camera.AccessPoint, _camera.ArchiveBindings, _root)));

         return result;
      }

      protected override IEnumerable<IMicrophone> GetMicrophones() =>
         _camera.Microphones.Select(mic => new Equipment.MicrophoneImpl(mic, _camera.ArchiveBindings, _root, _camera.AccessPoint));

      protected override IEnumerable<ISpeaker> GetSpeakers() =>
         _camera.Speakers.Select(sp => new Equipment.SpeakerImpl(sp, _root, _camera.AccessPoint));

      protected override IEnumerable<ITelemetry> GetPTZs() =>
         _camera.Ptzs.Select(sp => new Equipment.TelemetryImpl(sp, _root, _camera.AccessPoint));

      /// <summary>
      /// Only bindings whose archive storage type is SatBlob are exposed as embedded storages.
      /// </summary>
      protected override IEnumerable<IEmbeddedStorage> GetEmbeddedStorages() =>
         _camera.ArchiveBindings.Where(ab => ab.Archive.StorageType == EStorageType.SatBlob).Select(ab => new EmbeddedStorageImpl(ab, _root));

      protected override IEnumerable<IRay> GetRays() => _camera.Ray.Select(r => new Equipment.RayImpl(r, _root, _camera.AccessPoint));

      protected override IEnumerable<IRelay> GetRelays() => _camera.Relay.Select(r => new Equipment.RelayImpl(r, _root, _camera.AccessPoint));

      #endregion

      #region public members

      /// <summary>
      /// Добавляет видео-канал новый устройству, если такого не существует
      /// </summary>
      /// <param name="videoChannel">Добавляемый видео-канал</param>
      public void AddVideoChannel(IGrabberChannel videoChannel)
      {
         // Channels are de-duplicated by ChannelAccessPoint, so a second channel for the same
         // access point is ignored and is not registered for disposal.
         if (VideoChannels.Any(channel => channel.ChannelAccessPoint == videoChannel.ChannelAccessPoint))
         {
            return;
         }

         // The channel is handed to AddDisposable before it joins the list, so the holder also
         // owns its disposal.
         AddDisposable(videoChannel);
         VideoChannelList.Value.Add(videoChannel);
      }

      #endregion
   }
}
