using global::System.Threading;
using global::System.Threading.Tasks;

namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
    /// <summary>
    /// The command's run: the found device is created with its creation parameters, taking first what the template
    /// camera gives when there is one.
    /// </summary>
    public partial class AddNewDeviceCommand
    {
        public Task ExecuteAsync(CancellationToken token = default)
        {
            if (_templateСamera != null)
            {
                applyTemplateCamera();
            }

            _data.FactoryMethod.Create();
            return Task.CompletedTask;
        }
    }
}
