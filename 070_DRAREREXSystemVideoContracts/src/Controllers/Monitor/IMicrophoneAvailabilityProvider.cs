using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;

namespace DRAREREX.System.Video.Contracts.Controllers.Monitor
{
    /// <summary>
    /// Интерфейс определяет сервис предоставляющий сведения о доступных микрофонах для
    /// указанного типа канала и устройства записи.
    /// </summary>
    public interface IMicrophoneAvailabilityProvider
    {
        /// <summary>
        /// Возвращает коллекцию доступных микрофонов для указанного типа канала и устройства записи.
        /// </summary>
        /// <param name="state">Тип канала для которого определяется доступность микрофонов.</param>
        /// <param name="cameraAdapter">Устройство записи для которого определяется доступность микрофонов.</param>
        /// <returns>Коллекция доступных микрофонов.</returns>
        IEnumerable<IMicrophone> GetAvailableMicrophones(VideoChannelStateType state, ICameraAdapter cameraAdapter);

        /// <summary>
        /// Производит проверку доступности микрофона для указанного типа канала.
        /// </summary>
        /// <param name="videoChannelState">Тип канала для которого производится проверка доступности микрофона.</param>
        /// <param name="microphone">Микрофон для проверки.</param>
        /// <returns>Возвращает true если микрофон доступен и false если нет.</returns>
        bool CheckMicrophoneAvailability(VideoChannelStateType videoChannelState, IMicrophone microphone);
    }
}
