/*
 * Exposes one read-only flag telling whether an AVI export is active.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.Framework.UI.Contracts.ExportStatus
{
    public interface IExportStatusSubscriber
    {
        bool IsAviExportActive { get; }
    }
}
