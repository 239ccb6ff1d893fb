// Stand-in for the platform's execution manager (garvito.ru.InfraServer.ExecutionManager): it launches nothing; it
// writes "started <id>" on standard output when a host process reports that it has started.
using System;
using garvito.ru.InfraServer;
using omg.org.CORBA;
using omg.org.CosNaming;

namespace InfraServer {

    public class ExecutionManagerImpl : MarshalByRefObject, ExecutionManager {
        public override object InitializeLifetimeService() {
            return null;
        }

        public void OnProcessStarted(string launcherId) {
            Console.WriteLine("started " + launcherId);
        }

        private static Exception NotServed() {
            return new BAD_OPERATION(0, CompletionStatus.Completed_No);
        }

        public ServiceStatus GetStatus(NameComponent[] theName) { throw NotServed(); }
        public SItemStatus[] GetStatuses() { throw NotServed(); }
        public void Start(NameComponent[] theName, bool withDependencies) { throw NotServed(); }
        public void StartServices(NameComponent[][] names) { throw NotServed(); }
        public void _Stop(NameComponent[] theName, bool withDependants) { throw NotServed(); }
        public void StopServices(NameComponent[][] names) { throw NotServed(); }
        public void RestartService(NameComponent[] theName) { throw NotServed(); }
        public void RestartServices(NameComponent[][] names) { throw NotServed(); }
        public void RestartApplications() { throw NotServed(); }
        public void RestartLicensedApplications() { throw NotServed(); }
        public void StartApplications() { throw NotServed(); }
        public void StopApplications() { throw NotServed(); }
        public void LogRotate() { throw NotServed(); }
        public void ChangeLogLevel(int logLevel, int taoLevel) { throw NotServed(); }
        public int LogLevel() { throw NotServed(); }
        public void AddDependant(NameComponent[] theName, NameComponent[] theDependantName) { throw NotServed(); }
        public void OnSchedulerFinished(string hostProcessId) { throw NotServed(); }
        public void DropLogs() { throw NotServed(); }
        public void RestartInfra() { throw NotServed(); }
    }
}
