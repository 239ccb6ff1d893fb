/*
 * A unit that receives dynamic properties and additional device data.
 * BeginAcquiringDynamicProperties and EndAcquiringDynamicProperties bracket an acquisition,
 * alongside the started and ended events and the IsAcquiringDynamicProperties flag.
 */
using Norvivio.Bl.Config;
using System;
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public interface IDynamicProperties
    {
        bool IsAcquiringDynamicProperties { get; }
        event EventHandler AcquiringDynamicPropertiesStarted;
        event EventHandler AcquiringDynamicPropertiesEnded;

        void SetDynamicProperties(IList<PropertyDescriptor> properties);
        void SetDeviceAdditionalData(IList<PropertyDescriptor> properties);
        void ReacquireDynamicPropertiesIfFailed();
        void BeginAcquiringDynamicProperties();
        void EndAcquiringDynamicProperties();
    }
}
