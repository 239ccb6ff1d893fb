using global::System;
using global::System.Collections.Generic;
using Norvivio.Bl.Logic;
using Norvivio.Bl.Domain;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.System.Configuration.Contracts.Detectors
{
    /// <summary>
    /// The automatic rules of one detector or device shown in the detectors dialog (AutoRulesController).
    /// </summary>
    public interface IAutoRulesController : ISupportEditingStatus, IDisposable
    {
        string Source { get; }

        void AttachView();

        void DetachView();

        /// <summary>The older automatic rules (IRule) the controller shows now (111 RulesRestrictionController).</summary>
        IEnumerable<DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules.IRule> ActiveRules { get; }
    }

    /// <summary>
    /// What owns a set of automatic rules: its macro's name, access point, events and default macro (RulesContainerOwner).
    /// </summary>
    public interface IRulesContainerOwner
    {
        string MacroName { get; }

        string OwnerAccessPoint { get; }

        string Source { get; }

        ICollection<DetectorEventInfo> Events { get; }

        MacroConfig CreateDefaultMacro();
    }
}
