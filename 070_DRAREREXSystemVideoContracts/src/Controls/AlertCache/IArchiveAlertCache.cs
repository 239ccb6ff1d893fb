using System.Collections.Generic;
using DRAREREX.System.Video.Contracts.Controls.AlertSelector;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Controls.AlertCache
{
    /// <summary>
    /// Кэш информации о событиях тревог для архива.
    /// </summary>
    public interface IArchiveAlertCache: IBaseAlertCache
    {
        /// <summary>
        /// Возвращает список информации о событиях, удовлетворяющих заданному фильтру.
        /// </summary>
        /// <param name="filter">Фильтр событий.</param>
        /// <param name="maxCount">Максимальный размер результирующего набора.</param>
        IEnumerable<IAlertInfo> GetAlertInfoCollection(AlertPanelEventFilter filter, int maxCount);
    }
}
