/*
 * Acquires a unit's dynamic properties under a cancellation token; RetryIfFailed repeats an
 * acquisition that failed.
 */
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using System.Threading;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public interface IDynamicPropertiesBuilder : IObjectDescriptorExtender
    {
        void AcquireDynamicProperties(IUnitTypeDescriptor unit, CancellationToken token);
        void RetryIfFailed();
    }
}
