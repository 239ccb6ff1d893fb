using System;
using System.Linq;
using DRAREREX.BusinessLayer.Model.Map;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Utility;
using DRAREREX.System.Map.AxiomRenderFramework.Entities.MarkerEntityWidgets;
using Norvivio.Bl.Logic;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    /// <summary>
    /// A macro on the map (written from its callers: MacroAddingDragDropStrategy, MacroSettingsWidget, MapScene): its
    /// widget shows the macro's icon and, as the marker's ShowButtons asks, a Run button or, for a continuous macro, a
    /// check box that turns it on and off; the settings panel edits ShowButtons.
    /// </summary>
    internal sealed class MacroMarkerEntity : BillboardMarkerEntity
    {
        private readonly MacroWidget _widget;

        public MacroMarkerEntity(MapScene scene, MacroMarker marker)
            : base(scene, marker)
        {
            _widget = new MacroWidget();
            _widget.RunMacro += widget_RunMacro;
            Link.SetBillboard(new ControlBillboard(Scene, _widget));
            SetControlPanelCtor(() => new MacroSettingsWidget(this));
            TypedMarker.Updated += marker_Updated;
            Update();
        }

        public MacroMarker TypedMarker => Marker as MacroMarker;

        /// <summary>
        /// The marker's macro (its component name is the macro's id) in its domain; null while the domain does not
        /// list it.
        /// </summary>
        private MacroConfig macro => MacroExtensions.GetRoot(TypedMarker.Domain)?.DomainService.Macros.Items
            .FirstOrDefault(item => item.Guid == TypedMarker.ComponentName) as MacroConfig;

        public override void Update()
        {
            if (IsDisposed)
                return;

            var current = macro;
            _widget.Setup(TypedMarker.ShowButtons, current?.Mode.IsContinious ?? false, current?.Mode.Enabled ?? false);
            Title = current?.GetName() ?? string.Empty;
            base.Update();
        }

        private void widget_RunMacro(object sender, EventArgs e)
        {
            macro?.Run();
            Update();
        }

        private void marker_Updated(object sender, EventArgs e) => Update();
    }
}
