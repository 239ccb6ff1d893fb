using System.ServiceProcess;
using DRAREREX.Framework.UI.OEM;

namespace DRAREREX.Application.LogRotateService
{
    /// <summary>
    /// Stops or starts one Windows service and waits until it has reached that state. A service
    /// already in the state is left as it is.
    /// </summary>
    public class SimpleServiceController
    {
        public static readonly SimpleServiceController Ngp = new SimpleServiceController(OemParameters.NgpHostServiceName);

        private readonly string _serviceName;

        public SimpleServiceController(string serviceName)
        {
            _serviceName = serviceName;
        }

        public void StopAndWait()
        {
            using (var serviceController = new ServiceController(_serviceName))
            {
                if (serviceController.Status != ServiceControllerStatus.Stopped)
                {
                    serviceController.Stop();
                }
                serviceController.WaitForStatus(ServiceControllerStatus.Stopped);
            }
        }

        public void StartAndWait()
        {
            using (var serviceController = new ServiceController(_serviceName))
            {
                if (serviceController.Status != ServiceControllerStatus.Running)
                {
                    serviceController.Start();
                }
                serviceController.WaitForStatus(ServiceControllerStatus.Running);
            }
        }
    }
}
