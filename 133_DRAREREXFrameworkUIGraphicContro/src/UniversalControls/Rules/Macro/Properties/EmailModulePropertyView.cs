/*
 * Component picker restricted to email module components, using the non-empty validation of its
 * base.
 */
using Norvivio.Bl.Domain;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.Macro.Properties
{
    internal class EmailModulePropertyView : ComponentTypePropertyView
    {
        public override EComponentType ComponentType => EComponentType.EmailModuleComponentType;
    }
}
