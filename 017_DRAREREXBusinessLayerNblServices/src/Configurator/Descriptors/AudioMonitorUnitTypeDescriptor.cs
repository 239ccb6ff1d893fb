/*
 * Describes an audio monitor unit that loads only the mode and source properties, and reports it
 * as planned on when monitoring is set up.
 */
using Norvivio.Bl.Config;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;


namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    public class AudioMonitorUnitTypeDescriptor : UnitTypeDescriptor
    {
        public AudioMonitorUnitTypeDescriptor(Contracts.Configuration.IConfigUnit configUnit, string domain, 
            EUnitDisplayMode displayMode, Contracts.Configuration.IUnitTypeDescriptor parent) : 
            base(configUnit, domain, displayMode, parent)
        {
        }

        protected override string[] LoadPropertyNames
        {
            get
            {
                return new string[]
                {
                    PropertyName.AudioMonitorMode,
                    PropertyName.AudioMonitorSource
                };
            }
        }

        public override EUnitStatus Status
        {
            get
            {
                // Both conditions must hold. Mode "No" with a source falls back to the base
                // status, and so does any other mode with an empty source.
                if (GetPropertyValue<string>(PropertyName.AudioMonitorMode) != "No" &&
                    !GetPropertyValue<string>(PropertyName.AudioMonitorSource).IsNullOrEmpty())
                {
                    return EUnitStatus.US_PlannedOn;
                }
                return base.Status;
            }
        }
    }
}
