using System;
using System.Drawing;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Zoom
{
    /// <summary>
    /// Full zoom strategy that adds state queries and conversion between the output view and the
    /// input frame.
    /// </summary>
    public interface IZoomFrameStrategy : IZoomFrameStrategyCommands
    {
        event EventHandler VideoBoundsChanged;

        RectangleF CurrentZoomBounds { get; }

        /// <summary>
        /// Delay before auto tracking starts; the unit is not stated here.
        /// </summary>
        int AutoTrackingDelay { get; }

        float CurrentZoomValue { get; }

        /// <summary>
        /// While an animation runs, FinalZoomValue can differ from CurrentZoomValue.
        /// </summary>
        float FinalZoomValue { get; }

        /// <summary>
        /// device dependent method
        /// </summary>
        void SetZoomPositionByBounds(IVideoDataMetadata metadata, int boundsMultiplier, int maxZoom);

        void ExecuteZoomInstant(float zoom);

        /// <summary>
        /// Give the aspect size, the client size and the maximum size together so the view is laid
        /// out again in one step.
        /// </summary>
        void ChangeViewSize(Size aspectSize, Size clientSize, Size maxSize);

        bool IsZoomed();

        /// <summary>
        /// получить текущую пропорцию зуммирования (относительно входа), при этом
        /// соотношение сторон прицелочного окна уравнивается по отношению соотношением сторон окна сзуммированного кадра
        /// </summary>
        /// <returns></returns>
        RectangleF GetEquilibratedZoomBounds();

        /// <summary>
        /// Получить point входа по точке выхода, точки должны быть переданы в котроле видеоканала (либо весь контрол видеоканала,
        /// либо видеокадр -актуальнее для динамического зума и вне зуммирования).
        /// Методы устроены таким образом, что могут возвразать точки как внутри окна видеовхода,
        /// либо за границами окна видеовхода.
        /// Point меняется в пределах (0, 0) .. (1, 1).
        /// </summary>
        PointF? GetRelativeInputPointByOutput(Point? outputPoint);
    }
}
