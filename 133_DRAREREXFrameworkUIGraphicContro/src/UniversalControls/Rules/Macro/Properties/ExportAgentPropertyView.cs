/*
 * Component picker restricted to export agent components; it adds nothing beyond fixing the
 * component type its base uses.
 */
using Norvivio.Bl.Domain;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Layouts;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.Macro.Properties
{
    internal class ExportAgentPropertyView : ComponentTypePropertyView
    {
        public override EComponentType ComponentType => EComponentType.ExportAgentComponentType;
    }
}
