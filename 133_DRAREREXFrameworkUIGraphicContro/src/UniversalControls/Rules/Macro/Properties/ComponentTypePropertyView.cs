/*
 * Base for pickers bound to one component type given by the subclass; a value is valid only when
 * non-empty.
 */
using Norvivio.Bl.Domain;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.Macro.Properties
{
    public abstract class ComponentTypePropertyView : ComponentPropertyView
    {
        public abstract EComponentType ComponentType { get; }

        protected override bool IsThisValid => !Value.IsNullOrEmpty();
    }
}
