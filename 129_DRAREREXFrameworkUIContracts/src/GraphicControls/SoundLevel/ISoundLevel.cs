using DRAREREX.Framework.UI.Contracts.GraphicControls.Slider;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.SoundLevel
{
    /// <summary>
    /// Volume slider that adds mute state and a live audio level meter.
    /// </summary>
    public interface ISoundLevel: IUniversalSlider
    {
        /// <summary>
        /// Видмость кнопки состояния ползунка
        /// </summary>
        bool IsControlButtonVisible { get; set; }

        /// <summary>
        /// Признак того, что звук приглушен
        /// </summary>
        bool IsMuted { get; set; }

        /// <summary>
        /// Задать имя текущего микрофона
        /// </summary>
        void SetCurrentMicrophoneName(string name);

        /// <summary>
        /// Уровень звука в текущий момент времени
        /// </summary>
        int AudioLevel { get; set; }

        /// <summary>
        /// Событие, возникающее при изменении состояния молчания
        /// </summary>
        event DataEventHandler<bool> MutedStateChanged;
    }
}
