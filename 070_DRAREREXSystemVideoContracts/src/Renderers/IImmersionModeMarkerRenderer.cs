using System.Drawing;

namespace DRAREREX.System.Video.Contracts.Renderers
{
    /// <summary>
    /// Отрисовщик маркера режима врезки.
    /// </summary>

    public interface IImmersionModeMarkerRenderer
    {
        /// <summary>
        /// Отрисовать маркер режима врезки.
        /// </summary>
        /// <param name="point">Координаты верхней грани камеры в формате X: [0;100] Y: [0; 100]</param>
        /// <param name="markerImage">Изображение маркера.</param>
        void Draw(Point point, Bitmap markerImage);
    }
}
