// Stand-in for the platform's execution manager (garvito.ru.InfraServer.ExecutionManager): it launches nothing.
// It writes "started <id>" on standard output when a host process reports that it has started, keeps the
// state (started or stopped) that Start and _Stop ask of each service of the host's configuration, and reports
// changes of configurations and states on its event supplier as SItemStatus events.
using System;
using System.Collections.Generic;
using System.Linq;
using CommonNotification;
using garvito.ngp.Common;
using garvito.ru.InfraServer;
using garvito.ru.InfraServer.ExecutionManager_package;
using omg.org.CORBA;
using omg.org.CosNaming;

namespace InfraServer {

    public class ExecutionManagerImpl : MarshalByRefObject, ExecutionManager {
        private readonly ConfigRepositoryImpl _repository;
        private readonly string _hostPrefix;
        private readonly DynamicSupplier _events;
        private readonly HashSet<string> _started = new HashSet<string>();

        /// <summary>Runs the services of the repository of host node; events go to the supplier.</summary>
        public ExecutionManagerImpl(ConfigRepositoryImpl repository, string node, DynamicSupplier events) {
            _repository = repository;
            _hostPrefix = "hosts/" + node + "/";
            _events = events;
            _repository.Changed += OnConfigChanged;
        }

        public override object InitializeLifetimeService() {
            return null;
        }

        public void OnProcessStarted(string launcherId) {
            Console.WriteLine("started " + launcherId);
        }

        /// <summary>Sends the status of an item (a service "hosts/h/T.n", a role or an object of a role) as now.</summary>
        public void Report(string itemName, EStatus status) {
            _events.SendEvents(new SItemStatus(itemName, status, DateTime.UtcNow.ToPosixString(), ""));
        }

        private void OnConfigChanged(string fullName, bool added) {
            if (!added) {
                lock (_started) {
                    _started.Remove(fullName);
                }
            }
            Report(fullName, added ? EStatus.S_Added : EStatus.S_Removed);
        }

        /// <summary>The full name of a service of this host ("hosts/h/T.n", given as that or as "T.n"); OperationFailed for another.</summary>
        private string ServiceName(NameComponent[] theName) {
            string name = CorbaHelpers.CosNameToString(theName);
            if (!name.StartsWith(_hostPrefix, StringComparison.Ordinal)) {
                name = _hostPrefix + name;
            }
            bool known = _repository.GetAllNames().Any(local => _hostPrefix + CorbaHelpers.CosNameToString(local) == name);
            if (!known) {
                throw new OperationFailed { instance = theName, reason = "no such service" };
            }
            return name;
        }

        public ServiceStatus GetStatus(NameComponent[] theName) {
            string name = ServiceName(theName);
            lock (_started) {
                return _started.Contains(name) ? ServiceStatus.SS_STARTED : ServiceStatus.SS_STOPPED;
            }
        }

        public SItemStatus[] GetStatuses() {
            string now = DateTime.UtcNow.ToPosixString();
            lock (_started) {
                return _repository.GetAllNames()
                    .Select(local => _hostPrefix + CorbaHelpers.CosNameToString(local))
                    .Select(name => new SItemStatus(name, _started.Contains(name) ? EStatus.S_Started : EStatus.S_Stopped, now, ""))
                    .ToArray();
            }
        }

        public void Start(NameComponent[] theName, bool withDependencies) {
            SetStarted(ServiceName(theName), true);
        }

        public void _Stop(NameComponent[] theName, bool withDependants) {
            SetStarted(ServiceName(theName), false);
        }

        public void StartServices(NameComponent[][] names) {
            foreach (string name in names.Select(ServiceName).ToArray()) {
                SetStarted(name, true);
            }
        }

        public void StopServices(NameComponent[][] names) {
            foreach (string name in names.Select(ServiceName).ToArray()) {
                SetStarted(name, false);
            }
        }

        private void SetStarted(string name, bool started) {
            bool changed;
            lock (_started) {
                changed = started ? _started.Add(name) : _started.Remove(name);
            }
            if (changed) {
                Report(name, started ? EStatus.S_Started : EStatus.S_Stopped);
            }
        }

        private static Exception NotServed() {
            return new BAD_OPERATION(0, CompletionStatus.Completed_No);
        }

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
