using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel
{
    /// <summary>
    /// Интерфейс для панели, отображающей состояние фильтра по событиям
    /// </summary>
    public interface IEventFilterStatusPane : IWidget
    {
        /// <summary>
        /// Обновить панель в соответствии с состоянием фильтра
        /// </summary>
        /// <param name="eventFilter">Фильтр, состояние которого надо отобразить в панели</param>
        void UpdateFilterStatusPaneFromFilter(EventFilter eventFilter);
    }
}
