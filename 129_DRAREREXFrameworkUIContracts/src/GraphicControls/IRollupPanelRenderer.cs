using System.Collections.Generic;
using System.Drawing;
using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls
{
    /// <summary>
    /// Контракт рендеринга элемента Rollup stack
    /// </summary>
    public interface IRollupPanelRenderer : IGraphicControlRenderer, IDisposable
    {
        /// <summary>
        /// Отрисовывает разделители между столбцами Rollup stack
        /// </summary>
        /// <param name="separatorImage">Изображение для разделителя столбцов</param>
        /// <param name="cellBounds">Прямоугольники столбцов</param>
        void DrawColumnSeparators(string separatorImage, IList<Rectangle> cellBounds);

        /// <summary>
        /// Отрисовывает разделители между строками Rollup stack
        /// </summary>
        /// <param name="separatorImage">Изображение для разделителя столбцов</param>
        /// <param name="bounds">Прямоугольник Rollup stack</param>
        /// <param name="cellBounds">Прямоугольники столбцов</param>
        void DrawRowSeparators(string separatorImage, Rectangle bounds, IEnumerable<Rectangle> cellBounds);
    }
}
