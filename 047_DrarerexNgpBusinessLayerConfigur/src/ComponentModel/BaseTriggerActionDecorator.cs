/*
 * Wraps another ITriggerAction, keeping the parent returned by ArgumentNotNull. Property and Value
 * read and write through to that parent, and each subclass supplies its own Invoke against a
 * dynamic properties container.
 */
using System.ComponentModel;
using garvito.ngp.Common;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ComponentModel
{
    abstract class BaseTriggerActionDecorator: ITriggerAction
    {
        protected ITriggerAction Parent;

        protected BaseTriggerActionDecorator(ITriggerAction parent)
        {
            Parent = parent.ArgumentNotNull("parent");
        }

        public abstract void Invoke(IDynamicPropertiesContainer container);

        public PropertyDescriptor Property
        {
            get { return Parent.Property; }
        }

        public object Value
        {
            get { return Parent.Value; }
            set { Parent.Value = value; }
        }
    }
}
