/*
 * Device for the null component: it is built with type NullComponent and null for every other
 * argument, and it reports itself as disabled, with a broken connection and no visualization
 * loaded.
 */
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.BusinessLayer.LogicalObjects
{
    public class NullAcfaDevice : AcfaDevice
    {
		public NullAcfaDevice() : base(null, ComponentType.NullComponent, null, null, null)
		{}

		public override bool Enabled => false;

		public override bool IsConnectionBroken => true;

		public override bool VisualizationLoaded => false;
    }
}
