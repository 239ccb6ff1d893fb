/*
 * Handles only AudioMonitor units. Each one becomes an audio monitor descriptor extended with a
 * file list extender for the AudioMonitorSource property, filtered to audio files.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Configurators
{
    public class AudioMonitorConfigurator : BaseConfigurator
    {
        protected override bool Match(string unitId, UnitType unitType)
        {
            return unitType == UnitType.AudioMonitor;
        }

        public override IUnitTypeDescriptor Transform(IConfigUnit configUnit, string domain, Norvivio.Bl.Config.EUnitDisplayMode displayMode, IUnitTypeDescriptor parent)
        {
            var descriptor = new AudioMonitorUnitTypeDescriptor(configUnit, domain, displayMode, parent);
            // The extender takes the descriptor it decorates, so it can only be built after the
            // descriptor exists.
            descriptor.Extend(new FileListExtender(descriptor, PropertyName.AudioMonitorSource, FileBrowserFilterType.Audio));

            return descriptor;
        }
    }
}
