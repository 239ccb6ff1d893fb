/*
 * Component pickers tied to a fixed component type. The abstract base makes each subclass name its
 * type and counts the view valid only when a value is chosen; the two subclasses pick email
 * modules and export agents.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public abstract class ComponentTypePropertyView : ComponentPropertyView
    {
        public abstract ComponentType Type { get; }

        protected override bool IsThisValid
        {
            get { return !Value.IsNullOrEmpty(); }
        }
    }

    class EmailModulePropertyView : ComponentTypePropertyView
    {
        public override ComponentType Type => ComponentType.EmailModule;
    }

    class ExportAgentPropertyView : ComponentTypePropertyView
    {
        public override ComponentType Type => ComponentType.ExportAgent;
    }
}
