/*
 * Shows a linked-map transition marker as a billboard that hosts a TransitionToLinkedMapWidget
 * control, with a hand cursor. Updates refresh the widget first and then the base entity. Both
 * steps are skipped once the entity is disposed.
 */
using System.Windows.Forms;

using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.BusinessLayer.Model.Map;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.System.Map.AxiomRenderFramework.Entities.MarkerEntityWidgets;
using DRAREREX.System.Map.Contracts.Entities;

using SizeF = System.Drawing.SizeF;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    internal sealed class TransitionToLinkedMapMarkerEntity : BillboardMarkerEntity, ITransitionToLinkedMapMarkerEntity
    {
        private readonly TransitionToLinkedMapWidget _widget;

        public TransitionToLinkedMapMarkerEntity(MapScene scene, ITransitionToLinkedMapMarker marker)
            : base(scene, marker)
        {
            Cursor = Cursors.Hand;

            _widget = new TransitionToLinkedMapWidget(this);
            var controlBillboard = new ControlBillboard(Scene, _widget);
            // The widget is wrapped in a ControlBillboard and set on the link, so the marker shows
            // the widget.
            Link.SetBillboard(controlBillboard);
        }

        public ITransitionToLinkedMapMarker TypedMarker => Marker as ITransitionToLinkedMapMarker;

        public void UpdateMarker()
        {
            // Callers outside the entity get the same disposed check and the same widget-then-base
            // order as Update.
            Update();
        }

        public override void Update()
        {
            if (IsDisposed)
                return;

            _widget.Update();
            base.Update();
        }
    }
}
