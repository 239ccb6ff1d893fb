/*
 * Acquires a unit's additional device data under a cancellation token; RetryIfFailed repeats an
 * acquisition that failed.
 */
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using System.Threading;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public interface IDeviceAdditionalDataBuilder : IObjectDescriptorExtender
    {
        void AcquireDeviceAdditionalData(IUnitTypeDescriptor unit, CancellationToken token);
        void RetryIfFailed();
    }
}
