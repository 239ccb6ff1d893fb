using System.Collections.Generic;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Zoom
{
    public interface IDigitalZoomPresenter
    {
        /// <summary>
        /// showZoomControl defaults to true, so the zoom control is shown unless the caller says
        /// otherwise.
        /// </summary>
        void UpdateZoomValue(float newZoomValue, bool isDefaultNow, bool showZoomControl = true);
        bool IsAutoFitMutable { get; }
        void InitZoomSteps(IEnumerable<float> steps);
        IList<float> Steps { get; }

        /// <summary>
        /// Свойство видимости элемента интерфейса <see cref="DigitalZoom"/> цифрового зума. Устанавливается делегатом или самостоятельно в зависимости от архитектуры <see cref="VideoChannel"/> плитки.
        /// </summary>
        bool IsDigitalZoomVisible { get; set; }

        /// <summary>
        /// Neighbouring zoom steps from Steps relative to currentZoom, for zooming in and out one
        /// step at a time.
        /// </summary>
        float GetPreviousZoomStep(float currentZoom);
        float GetNextZoomStep(float currentZoom);
    }
}
