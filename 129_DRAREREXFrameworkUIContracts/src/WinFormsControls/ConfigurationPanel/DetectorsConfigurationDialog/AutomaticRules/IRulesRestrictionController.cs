/*
 * Contract that decides which automatic rules may be created and which hosts, cameras, archives,
 * relays, telemetries and notifiers are offered to rule editors. ProcessRuleChanged receives each
 * changed rule.
 */
using System.Collections.Generic;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules.ConcreteRules;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules
{
    public interface IRulesRestrictionController
    {
        void ProcessRuleChanged(IRule changedRule);

        bool IsEmailRuleCreationAvailable();
        /// <summary>
        /// The layout and record-to-archive checks take a host; the other creation checks take no
        /// arguments.
        /// </summary>
        bool IsLayoutRuleCreationAvailable(IHost host);
        bool IsRecordToArchiveRuleCreationAvailable(IHost host);
        bool IsRelayRuleCreationAvailable();
        bool IsSmsRuleCreationAvailable();
        bool IsTelemetryRuleCreationAvailable();
        bool IsVoiceRuleCreationAvailable();

        IEnumerable<KeyValuePair<IHost, INotifier>> GetAvailableEmailNotifiers();
        IEnumerable<KeyValuePair<IHost, INotifier>> GetAvailableSmsNotifiers();

        IEnumerable<ICamera> GetAvailableCameras(IHost host);
        /// <summary>
        /// The optional rule parameter defaults to null, meaning no specific rule is passed.
        /// </summary>
        IEnumerable<ICamera> GetAvailableCamerasWithArchives(IHost host, IRecordToArchiveRule rule = null);
        IEnumerable<IArchive> GetAvailableArchiveForCamera(ICamera camera, IRecordToArchiveRule rule = null);

        /// <summary>
        /// Relays are listed separately for hosts and for IP devices, each paired with its owner.
        /// </summary>
        IEnumerable<KeyValuePair<IHost, IRelay>> GetAvailableRelaysOfHosts(IRelayRule rule = null);
        IEnumerable<KeyValuePair<IIpDevice, IRelay>> GetAvailableRelaysOfIpDevices(IRelayRule rule = null);

        IEnumerable<KeyValuePair<IIpDevice, ITelemetry>> GetAvailableTelemetries(ITelemetryRule rule = null);

        IEnumerable<KeyValuePair<IHost, INotifier>> GetAvailableAudioNotifiers(IVoiceRule rule = null);
    }
}
