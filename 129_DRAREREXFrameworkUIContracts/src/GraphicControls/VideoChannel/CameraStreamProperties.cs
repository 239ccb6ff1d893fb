using System;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel
{
    /// <summary>
    /// Контейнер для хранения свойств камеры, ассоциированных с многопоточностью и адаптацией потоков.
    /// </summary>
    public struct CameraStreamProperties
    {
        /// <summary>
        /// Индикатор поддержки камерой стабильного многопоточного вещания.
        /// </summary>
        public bool IsSeparateStreamSupported;

        /// <summary>
        /// Потоковый адаптер для текущего окна просмотра.
        /// </summary>
        public CameraStreamResolution StreamSelection;

        /// <summary>
        /// Обощенное разрешение низкокачественного потока у камеры.
        /// </summary>
        public Size LowQualityStreamResolution;

        /// <summary>
        /// Обощенное разрешение высококачественного потока у камеры.
        /// </summary>
        public Size HighQualityStreamResolution;

        /// <summary>
        /// Адаптивное расширение потока.
        /// </summary>
        public bool IsAdaptiveQualityStreamEnabled;

        /// <summary>
        /// Конечное адаптивное разрешение.
        /// </summary>
        public Size AdaptiveQualityStreamResolution;

        /// <summary>
        /// Определить возможность изменения разрешения потока камеры.
        /// </summary>
        /// <returns><b>True</b> - если есть возможность автоматического выбора разрешения потока. <b>False</b> - иначе</returns>
        public Boolean IsAutoSelectResolutionAvailable()
        {
            // Auto selection needs separate streams and two non-empty resolutions whose widths
            // differ. For example, 640x480 and 640x720 do not qualify, because only the width is
            // compared.
            return IsSeparateStreamSupported && !LowQualityStreamResolution.IsEmpty && !HighQualityStreamResolution.IsEmpty && (HighQualityStreamResolution.Width != LowQualityStreamResolution.Width);
        }
    }
}
