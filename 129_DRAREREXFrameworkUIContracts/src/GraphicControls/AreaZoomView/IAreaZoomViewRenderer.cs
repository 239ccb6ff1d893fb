using System.Runtime.InteropServices;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.AreaZoomView
{
    /// <summary>
    /// Рендерер для виджета <see cref="IAreaZoomView"/>.
    /// </summary>
    [ComVisible(false)]
    public interface IAreaZoomViewRenderer : IGraphicControlRenderer
    {
        /// <summary>
        /// Отрисовывает объект <paramref name="areaZoomView"/>, описанный входной моделью.
        /// </summary>
        /// <param name="areaZoomView">Графический объект <see cref="IAreaZoomView"/>.</param>
        /// <param name="isShowDisabled">Использовать приглушённые цвета</param>
        /// <remarks>
        /// Статус последней отрисовки графического объекта <paramref name="areaZoomView"/> сохраняется при вызове.
        /// </remarks>
        void Draw(IAreaZoomView areaZoomView, bool isShowDisabled);
    }
}
