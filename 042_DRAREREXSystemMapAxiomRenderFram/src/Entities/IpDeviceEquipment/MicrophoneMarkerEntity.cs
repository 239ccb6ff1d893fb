/*
 * Shows a microphone device as a map marker: the constructor wraps a MicrophoneMarkerEntityWidget
 * in a ControlBillboard on the entity's link, and UpdateState stores the new MicrophoneState and
 * reruns Update, which refreshes that widget.
 */
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.System.Map.AxiomRenderFramework.Entities.MarkerEntityWidgets;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities.IpDeviceEquipment;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities.IpDeviceEquipment
{
	internal sealed class MicrophoneMarkerEntity : IpDeviceEquipmentMarkerEntity, IMicrophoneMarkerEntity
	{
		public MicrophoneState State { get; private set; } = new MicrophoneState();

		private readonly MicrophoneMarkerEntityWidget _widget;
		public MicrophoneMarkerEntity(MapScene scene, BusinessLayer.Contracts.Map.IIpDeviceEquipmentMarker marker) : base(scene, marker)
		{
			_widget = new MicrophoneMarkerEntityWidget(this);
			var billoard = new ControlBillboard(Scene, _widget);
			Link.SetBillboard(billoard);
		}

		public override void Update()
		{
			base.Update();
			// The widget is refreshed only once the scene has a map plane; until then only the
			// base update runs.
			if (Scene.MapPlane == null)
				return;

			_widget.Update();
		}

		public void UpdateState(MicrophoneState state)
		{
			State = state;
			Update();
		}

		public override HelpText HelpText
		{
			get
			{
				var result = base.HelpText;
				// Diagnostic text gains the current state's own help text under the key State.
				result.AddValue("State", State.HelpText);
				return result;
			}
		}
	}
}
