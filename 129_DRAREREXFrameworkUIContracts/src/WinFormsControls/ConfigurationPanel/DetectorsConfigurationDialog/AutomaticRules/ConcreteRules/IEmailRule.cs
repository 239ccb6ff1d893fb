/*
 * Contract for an e-mail rule, exposing the notifier selected for it.
 */
using garvito.ngp.BusinessLayer;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules.ConcreteRules
{
    public interface IEmailRule
    {
        INotifier Notifier { get; }
    }
}
