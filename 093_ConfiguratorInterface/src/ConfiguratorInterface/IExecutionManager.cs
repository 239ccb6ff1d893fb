/*
 * Contract for starting, stopping and restarting services named by CosNaming paths or plain
 * strings, optionally with dependencies, and for starting or stopping all applications.
 */
using omg.org.CosNaming;

namespace ConfiguratorInterface
{
    public interface IExecutionManager
    {
        void Start(NameComponent[] serviceName, bool withDependencies);

        void Stop(string serviceName, bool withDependencies = false);
        void Stop(NameComponent[] serviceName, bool withDependencies = false);

        void RestartService(NameComponent[] serviceName);

        void StartApplications();
        
        void StopApplications();
    }
}
