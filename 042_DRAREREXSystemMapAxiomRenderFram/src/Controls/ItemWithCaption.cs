/*
 * Builds a vertical box with one pixel of padding that stacks a caption label above the given
 * item, used to title each field in the editor dialogs.
 */
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.Layouts;

namespace DRAREREX.System.Map.AxiomRenderFramework.Controls
{
    public static class ItemWithCaption
    {
        public static ILayoutItem Create(ILayoutItem item, string caption)
        {
            var container = BoxLayout.Vertical;
            container.Padding = new global::System.Windows.Forms.Padding(1);
            var label = new Label(caption);
            container.Items.Add(label);
            container.Items.Add(item);
            return container;
        }
    }
}
