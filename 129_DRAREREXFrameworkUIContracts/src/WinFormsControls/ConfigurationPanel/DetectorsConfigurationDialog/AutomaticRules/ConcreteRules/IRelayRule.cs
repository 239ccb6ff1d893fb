/*
 * Contract for a relay rule, exposing the relay component selected for it.
 */
using DRAREREX.BusinessLayer.Contracts.Domain.Component;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules.ConcreteRules
{
    public interface IRelayRule
    {
        IRelay Relay { get; }
    }
}
