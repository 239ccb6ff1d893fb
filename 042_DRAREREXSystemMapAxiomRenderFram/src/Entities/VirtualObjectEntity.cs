/*
 * Shows a virtual object marker as a billboard that runs a script. UpdateMarker looks up the
 * script text by the marker's ScriptId through the map manager. It resolves each script variable's
 * camera name to an available camera adapter and hands both to the billboard, then copies the
 * title. The constructor fills the billboard before attaching it and starts the entity selected.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Map.AxiomRenderFramework.Entities.MarkerEntityWidgets;
using DRAREREX.System.Map.Contracts.Entities;
using System;
using System.Linq;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    internal class VirtualObjectEntity : BillboardMarkerEntity
    {
        private ControlBillboard _billboard;

        public VirtualObjectEntity(MapScene scene, BusinessLayer.Model.Map.VirtualObjectMarker marker)
            : base(scene, marker)
        {
            _billboard = new ControlBillboard(Scene);
            UpdateMarker();
            Link.SetBillboard(_billboard);
            IsSelected = true;
        }

        public void UpdateMarker()
        {
            // Variables whose camera name matches no available adapter are dropped from the
            // dictionary.
            var scriptVariables = TypedMarker.ScriptVariables
                .Select(p => Tuple.Create(p.Key, getCameraAdapter(p.Value)))
                .Where(t => t.Item2 != null)
                .ToDictionary();

            var scriptText = ServiceLocator.GetInstance<BusinessLayer.Contracts.Map.IMapManager>()
                .Scripts.FirstOrDefault(script => script.Id == TypedMarker.ScriptId)?.Text ?? string.Empty;

            _billboard.UpdateScript(scriptText, scriptVariables, false);
            Title = TypedMarker.Title;
        }

        public BusinessLayer.Model.Map.VirtualObjectMarker TypedMarker => Marker as BusinessLayer.Model.Map.VirtualObjectMarker;

        private object getCameraAdapter(string cameraName)
        {
            // Returns the first adapter whose name equals cameraName, or null.
            return ServiceLocator.GetInstance<IBusinessLayerProvider>()
                .GetAvailableCameraAdapters()
                .FirstOrDefault(adapter => adapter?.Name == cameraName);
        }
    }
}
