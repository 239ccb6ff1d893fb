using global::System.Collections.Generic;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    /// <summary>
    /// A billboard that shows the widget a map script builds (written from its caller, VirtualObjectEntity).
    /// </summary>
    internal partial class ControlBillboard
    {
        /// <summary>
        /// Builds the script's widget with its variables set to the values given (a virtual object's cameras) and
        /// shows it in place of the previous one. A script that fails shows nothing, or its error when showError is
        /// set (as the script editor's preview does).
        /// </summary>
        public void UpdateScript(string script, Dictionary<string, object> variables, bool showError)
        {
            var context = string.IsNullOrEmpty(script) ? JObjectContext.DEFAULT : WidgetParser.Parse(script, this);
            context.SetVariables(variables);
            Widget = context.Error == null ? context.Widget : showError ? new DRAREREX.Framework.UI.GraphicControls.UniversalControls.Label { Text = context.Error.Message } : null;
            UpdateSize(true);
        }
    }
}
