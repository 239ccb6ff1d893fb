using System.Collections.Generic;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Calendar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel
{
    /// <summary>
    /// Диалог выбора позиции в архиве (в архиве)
    /// </summary>
    public interface IArchivePositionSelectorDialog : IDateTimeSelectorDialog
    {
        /// <summary>
        /// Установка список источников архива по камерам.
        /// </summary>
        /// <param name="sources">Источники архива по камерам</param>
        Task SetSourceAsync(IDictionary<ICameraAdapter, IEnumerable<IArchiveDataSource>> sources);
    }
}
