/*
 * Delegates to the default provider for object. Whenever an instance is supplied, it wraps the
 * resulting descriptor in DynamicPropertiesTypeDescription. Type-only requests with a null
 * instance get the plain descriptor.
 */
using System;
using System.ComponentModel;
using garvito.ngp.Common;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ComponentModel
{
    public sealed class DynamicPropertiesTypeDescriptionProvider: TypeDescriptionProvider
    {
        public DynamicPropertiesTypeDescriptionProvider()
            : base(TypeDescriptor.GetProvider(typeof(object)))
        {}

        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            objectType.ArgumentNotNull("objectType");

            var result = base.GetTypeDescriptor(objectType, instance);
            if (instance != null)
            {
                return new DynamicPropertiesTypeDescription(result, instance);
            }

            return result;
        }
    }
}
