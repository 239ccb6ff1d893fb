/*
 * Two circuit states with explicit values 0 and 1, each tied to a localized display key;
 * OpenCircuit is the default zero value.
 */
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    public enum ECircuitState
    {
        [LocalizedDisplayName("ECircuitState_OpenCircuit")]
        OpenCircuit = 0,
        [LocalizedDisplayName("ECircuitState_GroundedCircuit")]
        GroundedCircuit = 1,
    }
}
