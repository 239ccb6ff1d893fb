/*
 * Hosts a set of services inside one process and controls their lifecycle over CORBA.
 * HostProcessImpl registers itself as "HostProcess" in a container named after the host, then
 * activates and starts any modules given at launch. Each service is kept under its "type.objectId"
 * key. It is created on first activation, either as an isolated ServiceControlImpl or as an
 * in-process InDomainServiceControlImpl, chosen by incapsulated. Run blocks the caller until
 * Dispose signals disposeEvent; Shutdown or deactivating the host's own id leads to Dispose.
 */
using System;
using System.Collections.Generic;
using garvito.ngp.Application;
using garvito.ngp.Common;
using garvito.ru.Lifecycle;
using garvito.ru.Lifecycle.ServiceControl_package;
using garvito.ru.Lifecycle.HostProcess_package;
using omg.org.CORBA; 
using System.Threading; 

namespace NetHost {
    /// <summary>
    /// Launch parameters for one service, filled from a --create option: assembly path, type name,
    /// instance id and extra arguments.
    /// </summary>
    public struct ModuleInstanceParams {
        public String assemplyPath;
        public String applicationName;
        public String applicationInstanceId;
        public string[] args;
    }

    public class HostProcessImpl : BaseCorbaService, HostProcess {
        /// <summary>
        /// Hosted services by "type.objectId"; an entry is added on first activation and removed
        /// only by DeactivateService.
        /// </summary>
        Dictionary<String, BaseCorbaService> applications = new Dictionary<string, BaseCorbaService>();
        /// <summary>
        /// Revision of the last desired state applied to each service id; ids never passed to
        /// UpdateStates have no entry.
        /// </summary>
        Dictionary<String, long> revisions = new Dictionary<string, long>();
        /// <summary>
        /// When true, each service runs in its own AppDomain through ServiceControlImpl; otherwise
        /// it runs in this domain through InDomainServiceControlImpl.
        /// </summary>
        bool incapsulated;

		private IContainer theRootContainer;
		private IContainerNamed theHostContainer;
        private String hostId;
        /// <summary>
        /// Signalled by Dispose to release Run; Run then sets it to null, which makes later Dispose
        /// calls do nothing.
        /// </summary>
        private AutoResetEvent disposeEvent = new AutoResetEvent(false);
        public HostProcessImpl(IContainer theRootContainer, String hostTypeName, String objectId, ModuleInstanceParams[] modules, bool incapsulated) {
            this.theRootContainer = theRootContainer;
            // The container name equals hostId, so a later process launched with --deactivate and
            // the same id can find this host as "<hostId>/HostProcess" and ask it to shut down.
            theHostContainer = (IContainerNamed)theRootContainer.CreateContainer(
                hostTypeName + '.' + objectId, true);
            this.incapsulated = incapsulated;

            hostId = hostTypeName + '.' + objectId;

			theHostContainer.Add("HostProcess", this);

            foreach(ModuleInstanceParams module in modules) {
                try {
                    // The module's arguments become its configuration text, one per line: args
                    // {"a","b"} give "a\r\nb". Activation only registers the service and Start
                    // runs it; NotStarted or XBadConfiguration from one module is logged and the
                    // next module is still tried.
                    this.ActivateService(module.assemplyPath, module.applicationName, module.applicationInstanceId, String.Join("\r\n", module.args)).Start();
                }
                catch (NotStarted ex) {
                    Utils.Log("Application {0}.{1} from assembly {2} not started: {3}", module.applicationName, module.applicationInstanceId, module.assemplyPath, ex.Reason);
                }
                catch (XBadConfiguration ex) {
                    Utils.Log(
                        "Application {0}.{1} from assembly {2} not started (Lifecycle.ServiceControl.XBadConfiguration exception): reason is {3}, explanation is {4}",
                        module.applicationName, module.applicationInstanceId, module.assemplyPath, ex.eReason, ex.sExplanation);
                }
            }
        }

        #region HostProcess Members

        /// <summary>
        /// Returns the existing service for "sServiceType.sObjectID" when there is one, so
        /// sModuleName and sConfig are then ignored; otherwise it creates and records the service
        /// without starting it. Any exception, including one from a service constructor, is
        /// rethrown as XActivationFailure carrying its message.
        /// </summary>
        public ServiceControl ActivateService(String sModuleName, String sServiceType, String sObjectID, String sConfig) {
            BaseCorbaService bcs;
            try {
                lock (this) {
                    Utils.Log("ActivateService(\"{0}\", \"{1}\", \"{2}\", \"{3}\")", sModuleName, sServiceType, sObjectID, sConfig);
                    bcs = null;
                    String id = sServiceType + '.' + sObjectID;
                    if (!applications.TryGetValue(id, out bcs)) {
                        if (incapsulated) {
                            bcs = new ServiceControlImpl(
                                theRootContainer,
                                sModuleName,
                                sServiceType,
                                sObjectID,
                                sConfig);
                        } else {
                            bcs = new InDomainServiceControlImpl(theRootContainer, sModuleName, sServiceType, sObjectID, sConfig);
                        }

                        applications.Add(id, bcs);
                    }
                    return (ServiceControl)bcs;
                }
            }
            catch (Exception e) {
                throw new XActivationFailure { sExplanation = e.Message };
            }
        }

        public void DeactivateService(String sServiceType, String sObjectID) {
            lock (this) {
                String id = sServiceType + '.' + sObjectID;
                // Deactivating the host's own id, e.g. "NET_HOST.5", disposes the whole host
                // rather than one service.
                if (hostId == id) {
                    Dispose();
                } else { 
                    Utils.Log("DeactivateService \"{0}\", \"{1}\")", sServiceType, sObjectID);

                    // An unknown id throws KeyNotFoundException here, before anything is removed.
                    // The entry is removed before disposal, so a failing Dispose still leaves the
                    // service unlisted.
                    BaseCorbaService bcs = applications[id];
                    applications.Remove(id);
                    bcs.Dispose();
                }
            }
        }
        #endregion

        #region BaseCorbaService Members

        public override void Dispose() {
            lock (this) {
                // Null only after Run has returned from its wait, so disposal after that point is
                // skipped.
                if (disposeEvent != null) {
                    base.Dispose();
                    // Each hosted service stops and unregisters itself; the dictionary keeps its
                    // entries.
                    foreach (BaseCorbaService bcs in applications.Values) {
                        bcs.Dispose();
                    }
                    // Wakes Run, which clears the event once it can take the lock this method
                    // still holds.
                    disposeEvent.Set();
                    this.theRootContainer.Remove(this.theHostContainer);
                }
            }
        }

        #endregion

        public void Run() {
            // Blocks the main thread for the life of the host.
            disposeEvent.WaitOne();
            lock (this) {
                disposeEvent = null;
            }
            // Main logs its exit and shuts the logger down only after this one-second pause
            // following disposal.
            Thread.Sleep(1000);
        }

        #region HostProcess Members

        public void Shutdown() {
            Dispose();
        }

        #endregion

        /// <summary>The logLevel is that of the service log; the .NET host has no TAO log of its own.</summary>
        public void TraversalChangeLogLevel(int logLevel, int taoLevel) {
            Utils.Log("TraversalChangeLogLevel({0}, {1})", logLevel, taoLevel);
            // The integer is cast straight to the log-level enum; taoLevel is only logged.
            Utils.ChangeLogLevel((Utils.ELogLevel)logLevel);
        }

        public void DropLogsAndReopenLogChannels() {
            ReopenLogChannels();
        }

        /// <summary>One status per hosted service, with the revision of the last state applied to it.</summary>
        public SActualStatus[] GetActualStatuses() {
            lock (this) {
                List<SActualStatus> statuses = new List<SActualStatus>();
                foreach (KeyValuePair<String, BaseCorbaService> application in applications) {
                    long revision;
                    // TryGetValue leaves revision at 0 for a service that UpdateStates has not yet
                    // touched.
                    revisions.TryGetValue(application.Key, out revision);
                    // The same revision fills both revision fields of the status.
                    statuses.Add(new SActualStatus(application.Key, ((ServiceControl)application.Value).GetStatus(), revision, revision, 0));
                }
                return statuses.ToArray();
            }
        }

        /// <summary>
        /// Brings each service to its desired state: activated and started, activated and stopped, or
        /// deactivated. A failure of one service is logged and the others are still handled.
        /// </summary>
        public void UpdateStates(SDesiredState[] diff) {
            foreach (SDesiredState state in diff) {
                String id = state.ServiceType + '.' + state.ObjectID;
                try {
                    if (state.State == EDState.EDDeactivated) {
                        // Deactivating a service that is not hosted is skipped, so it never
                        // reaches the dictionary lookup in DeactivateService.
                        if (applications.ContainsKey(id)) {
                            DeactivateService(state.ServiceType, state.ObjectID);
                        }
                    } else {
                        ServiceControl sc = ActivateService(state.ModuleName, state.ServiceType, state.ObjectID, state.sConfig);
                        // A restart is this stop followed by the start below: EDStarted with
                        // RestartIsRequired stops and starts again, while EDStopped only stops.
                        if (state.State == EDState.EDStopped || state.RestartIsRequired) {
                            sc._Stop();
                        }
                        if (state.State == EDState.EDStarted) {
                            sc.Start();
                        }
                    }
                } catch (Exception ex) {
                    Utils.Log(ex, "Service {0} not brought to state {1}", id, state.State);
                }
                // The revision is recorded even when the change failed and was only logged above.
                lock (this) {
                    revisions[id] = state.Revision;
                }
            }
        }

        public void ReopenLogChannels() {
            Utils.Log("Reopen Logs");
            foreach (BaseCorbaService bcs in applications.Values) {
                // Only services running in their own AppDomain reopen their logs here; in-domain
                // services are skipped.
                ServiceControlImpl scImpl = bcs as ServiceControlImpl;
                if (scImpl != null) {
                    scImpl.ReopenLogChannels();
                }
            }
        }
    }
}
