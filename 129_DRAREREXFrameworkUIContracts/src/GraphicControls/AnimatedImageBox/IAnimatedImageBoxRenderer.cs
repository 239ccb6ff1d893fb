using System.Runtime.InteropServices;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.AnimatedImageBox
{
    /// <summary>
    /// Рендерер для виджета <see cref="DRAREREX.Framework.UI.Contracts.GraphicControls.AnimatedImageBox.IAnimatedImageBox"/>.
    /// </summary>
    [ComVisible(false)]
    public interface IAnimatedImageBoxRenderer : IGraphicControlRenderer
    {
        /// <summary>
        /// Отрисовывает объект <paramref name="animatedImageBox"/>, описанный входной моделью.
        /// </summary>
        /// <param name="animatedImageBox">Графический объект <see cref="DRAREREX.Framework.UI.Contracts.GraphicControls.AnimatedImageBox.IAnimatedImageBox"/>.</param>
        /// <remarks>
        /// Статус последней отрисовки графического объекта <paramref name="animatedImageBox"/> сохраняется при вызове.
        /// </remarks>
        void Draw(IImageBox animatedImageBox);

        /// <summary>
        /// Инвалидация кэшей изображений
        /// </summary>
        void InvalidateImageCache();
    }
}
