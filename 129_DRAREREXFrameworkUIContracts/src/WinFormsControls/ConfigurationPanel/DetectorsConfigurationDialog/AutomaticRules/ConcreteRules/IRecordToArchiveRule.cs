/*
 * Contract for a record-to-archive rule, exposing the selected camera and its target archive.
 */
using garvito.ngp.BusinessLayer;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules.ConcreteRules
{
    public interface IRecordToArchiveRule
    {
        ICamera Camera { get; }
        IArchive Archive { get; }
    }
}
