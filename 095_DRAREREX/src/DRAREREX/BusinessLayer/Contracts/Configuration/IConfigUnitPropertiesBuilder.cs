/*
 * Fills a unit descriptor's properties, in blocking and task-returning forms that both take a
 * cancellation token, and extends object descriptors.
 */
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using System.Threading;
using System.Threading.Tasks;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public interface IConfigUnitPropertiesBuilder : IObjectDescriptorExtender
    {
        void AcquireProperties(IUnitTypeDescriptor unit, CancellationToken token);
        Task AcquirePropertiesAsync(IUnitTypeDescriptor unit, CancellationToken token);
    }
}
