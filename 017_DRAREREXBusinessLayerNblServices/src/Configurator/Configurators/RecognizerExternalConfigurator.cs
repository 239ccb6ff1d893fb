/*
 * Handles only units whose declared type is RealtimeRecognizerExternal and ignores the uid. Each
 * matched unit is wrapped in a RecognizerExternalUnitTypeDescriptor carrying the same domain,
 * display mode and parent.
 */
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors;
using Norvivio.Bl.Config;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Configurators
{
    /// <summary>
    /// Конфигуратор, обрабатывающий объекты Recognizer External.
    /// </summary>
    public class RecognizerExternalConfigurator : BaseConfigurator
    {
        protected override bool Match(string unitId, Contracts.Configurator.UnitType unitType)
        {
            // Other recognizer types do not match; only this exact type is routed to this
            // configurator.
            return unitType == UnitType.RealtimeRecognizerExternal;
        }

        public override IUnitTypeDescriptor Transform(UnitDescriptor unitDescriptor, string domain,
                EUnitDisplayMode displayMode, IUnitTypeDescriptor parent)
        {
            return new RecognizerExternalUnitTypeDescriptor(unitDescriptor, domain, displayMode, parent);
        }
    }
}
