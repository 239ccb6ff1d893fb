/*
 * Relay marker entity with the same billboard widget wiring and state refresh as the other device
 * markers, plus its own delete button position while the marker is pinned.
 */
using Axiom.Math;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.System.Map.AxiomRenderFramework.Entities.MarkerEntityWidgets;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities.IpDeviceEquipment;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities.IpDeviceEquipment
{
	internal sealed class RelayMarkerEntity : IpDeviceEquipmentMarkerEntity, IRelayMarkerEntity
	{
		public RelayState State { get; private set; } = new RelayState();

		private readonly RelayMarkerEntityWidget _widget;
		public RelayMarkerEntity(MapScene scene, BusinessLayer.Contracts.Map.IIpDeviceEquipmentMarker marker) : base(scene, marker)
		{
			_widget = new RelayMarkerEntityWidget(this);
			var billoard = new ControlBillboard(Scene, _widget);
			Link.SetBillboard(billoard);
		}

		public override void Update()
		{
			base.Update();
			if (Scene.MapPlane == null)
				return;

			_widget.Update();
		}

		public void UpdateState(RelayState state)
		{
			State = state;
			Update();
		}


		/// <summary>
		/// When pinned, the delete button moves left by half its width plus half the marker width
		/// and its y becomes the marker height minus half the button height, e.g. a 16×16 button on
		/// a 24×24 marker gives (-8-12, -8+24) = (-20, 16); unpinned it uses the base offset.
		/// </summary>
		protected override Vector3 DeleteButtonOffset => TypedMarker.PinnedState.IsPinned ?
			new Vector3(-DeleteButton.Link.Billboard.Width / 2f - Width / 2d, -DeleteButton.Link.Billboard.Height / 2f + Height, 0) : base.DeleteButtonOffset;

		public override HelpText HelpText
		{
			get
			{
				var result = base.HelpText;
				result.AddValue("State", State.HelpText);
				return result;
			}
		}
	}
}
