using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.LayoutManager
{
    /// <summary>
    /// Контракт для класса, создающего layout для экрана, который используется при включенном режиме редактирования схемы соединений 
    /// отдельных окон (линковка).
    /// </summary>
    public interface ILayoutEditingZoomStepLayoutModifier : ILayoutModifier
    {
        /// <summary>
        /// Возвращает Rectangle, который занимает ячейка, развернутая по шагам.
        /// </summary>
        RectangleF GetZoomedCellRectangle(RectangleF[] layout, int zoomedCellIndex);
    }
}
