using System;
using DRAREREX.BusinessLayer.Model.Map;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Utility;
using DRAREREX.Framework.Utility;
using Norvivio.Bl.Logic;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    /// <summary>
    /// A people counter on the map (written from its callers: CounterAddingDragDropStrategy adds it for a dragged
    /// counter, and the counter panel it shows): its billboard is a CounterInfoPanel with the counter's groups, redrawn
    /// each time the counter's state comes; its title is the counter's name.
    /// </summary>
    internal sealed class CounterMarkerEntity : BillboardMarkerEntity
    {
        private readonly CounterInfo _info;
        private readonly CounterInfoPanel _panel;

        public CounterMarkerEntity(MapScene scene, CounterMarker marker)
            : base(scene, marker)
        {
            // The marker's component name is the counter's id.
            _info = new CounterInfo(new CounterConfig { Guid = marker.ComponentName, Domain = marker.Domain });
            AddDisposable(_info);
            _panel = new CounterInfoPanel(Scene, _info);
            _info.Updated += info_Updated;
            Link.SetBillboard(_panel);
            setTitleAsync(marker).AddTaskExceptionLogging();
            _info.update();
        }

        private async global::System.Threading.Tasks.Task setTitleAsync(CounterMarker marker)
        {
            var counter = await CounterExtensions.GetCounter(marker.ComponentName, marker.Domain);
            if (!IsDisposed)
                Title = counter?.Name ?? string.Empty;
        }

        private void info_Updated(object sender, EventArgs e)
        {
            if (!IsDisposed)
                _panel.InfoWidget.UpdateInfo();
        }
    }
}
