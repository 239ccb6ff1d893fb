/*
 * Null-object component adapter: it reports an empty domain, parent name and group list, is
 * disabled, has type NullComponent, and prints as an empty string. The shared Instance and the
 * shared NullAcfaDevice are each created on first access and then reused. The constructor wires
 * the device to a NullComponentIdentity, so code can use this adapter wherever a real one is
 * expected.
 */
namespace DRAREREX.BusinessLayer.LogicalObjects
{
	using global::System.Collections.Generic;
	using global::System.Linq;
	using Norvivio.Bl.Domain;
	using Contracts;
	using Contracts.Domain.Component;
	using Contracts.LogicalObjects;

	public class NullAcfaComponentAdapter : AcfaComponentAdapter, INullAcfaComponentAdapter
	{
		#region INullAcfaComponentAdapter

		/// <summary>
		/// Hides the base Instance with a lazily created object of this type.
		/// </summary>
		public new static INullAcfaComponentAdapter Instance => _nullAcfaComponentAdapter ?? (_nullAcfaComponentAdapter = new NullAcfaComponentAdapter());

		#endregion

		#region Constructor

		public NullAcfaComponentAdapter() : base(null, null)
		{
			// Identity has to be assigned first because the next line passes it to the device.
			// Reading Device there creates the shared device on first use.
			Identity = new NullComponentIdentity();
			Device.SetComponent((AcfaComponent)null, Identity);
		}

		#endregion

		#region Overrides

		/// <summary>
		/// The backing field is static, so every NullAcfaComponentAdapter, not only Instance,
		/// returns the same device.
		/// </summary>
		public override IDevice Device => _nullAcfaDevice ?? (_nullAcfaDevice = new NullAcfaDevice());

		#region Properties

		public override string Domain => string.Empty;

		public override string ParentName => string.Empty;

		public override IEnumerable<string> GroupIds => Enumerable.Empty<string>();

		public override bool Enabled => false;

		public override ComponentType Type => ComponentType.NullComponent;

		#endregion

		#region ToString

		public override string ToString() => string.Empty;

		#endregion

		#endregion

        #region Private Fields

        private static NullAcfaComponentAdapter _nullAcfaComponentAdapter;
		private static NullAcfaDevice _nullAcfaDevice;

        #endregion
    }
}
