/*
 * Speaker marker entity: a SpeakerMarkerEntityWidget is placed on the link's billboard at
 * construction, and UpdateState swaps in a new SpeakerState, then reruns Update to refresh that
 * widget.
 */
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.System.Map.AxiomRenderFramework.Entities.MarkerEntityWidgets;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities.IpDeviceEquipment;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities.IpDeviceEquipment
{
	internal sealed class SpeakerMarkerEntity: IpDeviceEquipmentMarkerEntity, ISpeakerMarkerEntity
	{
		private readonly SpeakerMarkerEntityWidget _widget;
		private SpeakerState _state = new SpeakerState();

		public SpeakerMarkerEntity(MapScene scene, BusinessLayer.Contracts.Map.IIpDeviceEquipmentMarker marker) : base(scene, marker)
		{
			_widget = new SpeakerMarkerEntityWidget(this);
			var billoard = new ControlBillboard(Scene, _widget);
			Link.SetBillboard(billoard);
		}

		public SpeakerState State
		{
			get { return _state; }
			private set { _state = value; }
		}

		public override void Update()
		{
			base.Update();
			// Without a map plane the widget is left as is; only the base update runs.
			if (Scene.MapPlane == null)
				return;

			_widget.Update();
		}

		public void UpdateState(SpeakerState state)
		{
			State = state;
			Update();
		}

		public override HelpText HelpText
		{
			get
			{
				var result = base.HelpText;
				// HelpText extends the base entries with the speaker state's own help text under
				// State.
				result.AddValue("State", State.HelpText);
				return result;
			}
		}
	}
}
