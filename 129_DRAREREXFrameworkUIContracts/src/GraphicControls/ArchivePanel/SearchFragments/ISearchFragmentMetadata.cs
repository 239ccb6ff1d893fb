using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Domain;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments
{
    /// <summary>
    /// Метаданные, ассоциированные с фрагментом архива.
    /// </summary>
    public interface ISearchFragmentMetadata
    {
        /// <summary>
        /// Тревога, ассоциированная с фрагментом видео.
        /// </summary>
        IAlert Alert { get; }

        /// <summary>
        /// Детали сработки видеоаналитики по фрагменту.
        /// </summary>
        DetectorEventArgs DetectorEventArgs { get; }
    }
}
