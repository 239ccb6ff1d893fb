/*
 * Gives a wrapped converter the caller's type-descriptor context with the grid's own descriptor
 * wrapper hidden. ConverterWrapper builds one of these per call around a non-null context and
 * passes a null context on unchanged. Container, instance and services pass straight through.
 */
using System;
using System.ComponentModel;

using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    internal class DescriptorContextWrapper : ITypeDescriptorContext, IServiceProvider
    {   
        private readonly ITypeDescriptorContext _wrappedContext;

        public DescriptorContextWrapper(ITypeDescriptorContext context)
        {
            _wrappedContext = context.ArgumentNotNull(nameof(context));
        }

        public bool OnComponentChanging()
        {
            // Returning true tells callers the change is allowed; the notification itself is swallowed.
            return true;
        }
      
        public void OnComponentChanged()
        {
        
        }
      
        public IContainer Container 
        { 
            get => _wrappedContext.Container; 
        }

        public object Instance 
        { 
            get => _wrappedContext.Instance; 
        }

        public PropertyDescriptor PropertyDescriptor 
        { 
            // Unwraps a PropertyDescriptorWrapper so the inner converter sees the original
            // descriptor. Any other descriptor, or null, is returned as is.
            get => _wrappedContext.PropertyDescriptor is PropertyDescriptorWrapper propDesc ? propDesc.WrappedProperty : _wrappedContext.PropertyDescriptor; 
        }

        public object GetService(Type serviceType)
        {
            return _wrappedContext.GetService(serviceType);
        }
    }
}
