using System;
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.LayoutManager
{
    /// <summary>Базовый интерфейс класса, который модифицирует layout.</summary>
    public interface ILayoutModifier : IDisposable
    {
        /// <summary>
        /// Возвращает модифицированный layout на основе стартового layout, ячейки, развернутой на весь экран и коэффициента
        /// масштабирования всего экрана, происходящего относительно развернутой ячейки.
        /// </summary>
        RectangleF[] GetModifiedLayout(RectangleF[] startLayout, int zoomedCellIndex, out SizeF layoutModicationRatio);
    }
}
