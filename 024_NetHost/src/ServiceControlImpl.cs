/*
 * Runs a service in a separate AppDomain created on each Start. A dedicated thread executes the
 * garvito.ngp.Application assembly in that domain, passing the service's assembly path, type,
 * instance id and configuration, and the domain lives until that call returns. The two sides
 * exchange events and objects through the domain's named data slots: Start waits on
 * INITIALIZED_EVENT and reads EXCEPTION, _Stop uses EXIT_EVENT and COMPLETE_EVENT, and log
 * reopening uses REOPEN_LOGS. A null appDomain is reported as stopped.
 */
using System;
using System.Collections.Generic;
using garvito.ngp.Application;
using garvito.ru.Lifecycle;
using garvito.ru.Lifecycle.ServiceControl_package;
using garvito.ngp.Common;
using System.Threading;
using System.Security.Policy;
using System.Security.Permissions;
using System.Reflection;
using omg.org.CosNaming;

namespace NetHost {
    public class ServiceControlImpl : BaseCorbaService, ServiceControl {
        /// <summary>
        /// Null while stopped; set by Start and cleared by whichever of _Stop, the runner thread or
        /// the unload handler ends the domain.
        /// </summary>
        private AppDomain appDomain;
        private String assemblePath;
        private String applicationName;
        private String applicationInstanceId;
        private String configuration;
        private Thread thread;
        /// <summary>
        /// Location of the loaded garvito.ngp.Application assembly, run as the entry program of
        /// each service domain; it stays null if that assembly is not loaded here.
        /// </summary>
        private String netAppPath;

        private IContainer theRootContainer;
        private IContainerNamed theServiceContainer;

        internal ServiceControlImpl(IContainer theRootContainer,
            string sModuleName,
            string sServiceType,
            string sObjectID,
            string sConfig) {
            this.theRootContainer = theRootContainer;
            theServiceContainer = (IContainerNamed)theRootContainer.CreateContainer(
                sServiceType + '.' + sObjectID, true);

            this.assemblePath = sModuleName;
            applicationName = sServiceType;
            applicationInstanceId = sObjectID;
            configuration = sConfig;

            Assembly[] asms = AppDomain.CurrentDomain.GetAssemblies();
            foreach (Assembly asm in asms) {
                AssemblyName asmName = asm.GetName();
                // Matched by simple name; if several assemblies match, the last one found wins.
                if (asmName.Name == "garvito.ngp.Application") {
                    netAppPath = asm.Location;
                }
            }

            theServiceContainer.Add("ServiceControl", this);
        }

        public override void Dispose() {
            // Stops the service before its container is unregistered.
            _Stop();
            theRootContainer.Remove(theServiceContainer);

            base.Dispose();
        }

        #region ServiceControl Members

        public EStatus GetStatus() {
            return appDomain == null ? EStatus.ESStopped : EStatus.ESRunning;
        }

        private AutoResetEvent init_event;
        public void Start() {
            lock (this) {
                AppDomainSetup setup = new AppDomainSetup();
                // Strong-named assemblies are shared among domains rather than loaded once per
                // domain, and code download is disabled.
                setup.LoaderOptimization = LoaderOptimization.MultiDomainHost;
                setup.DisallowCodeDownload = true;
                AppDomain dom = AppDomain.CreateDomain(applicationName + '.' + applicationInstanceId, null, setup);

                appDomain = dom;
                init_event = new AutoResetEvent(false);
                Exception startExc = null;
                // Start waits on this event until it is set, either from inside the domain or by
                // the runner's catch block when ExecuteAssembly throws.
                dom.SetData("INITIALIZED_EVENT", init_event);

                thread = new Thread(delegate() {
                    try {
                        // Blocks for the whole life of the service; the arguments are assembly
                        // path, type name, instance id and configuration, in that order.
                        dom.ExecuteAssembly(
                            netAppPath,
                            AppDomain.CurrentDomain.Evidence,
                            new string[] { assemblePath, applicationName, applicationInstanceId, configuration });
                    } catch (Exception ex) {
                        Utils.Log(ex);
                        startExc = ex;
                        init_event.Set();
                    }

                    try {
                        // Once the service returns, the runner removes the unload handler, unloads
                        // the domain itself and marks the service stopped.
                        appDomain.DomainUnload -= appDomain_DomainUnload;
                        AppDomain.Unload(appDomain);
                    } catch { }
                    appDomain = null;
                });

                thread.Start();
                init_event.WaitOne();

                // A startup failure comes either from ExecuteAssembly on the runner thread or from
                // an exception the domain stored as EXCEPTION.
                Exception exc = startExc != null ? startExc : (Exception)dom.GetData("EXCEPTION");
                if (exc != null) {

                    if (appDomain != null) {
                        try { AppDomain.Unload(appDomain); } catch { }
                    }
                    appDomain = null;
                    thread = null;

                    // Same mapping as the in-domain service: XBadConfiguration passes through,
                    // BadConfigurationException becomes a bad config document, and anything else a
                    // bad environment.
                    if (exc is XBadConfiguration) {
                        throw exc;
                    }
                    XBadConfiguration x = new XBadConfiguration();
                    if (exc is BadConfigurationException) {
                        x.eReason = EXReason.EXBadConfigDocument;
                    } else {
                        x.eReason = EXReason.EXBadEnvironment;
                    }
                    x.sExplanation = exc.Message;
                    throw x;
                }

                Utils.Log("{0}.{1}@{2} started successfully", applicationName, applicationInstanceId, assemblePath);
                // Hooked only after a successful start, so an unload from any other source still
                // marks the service stopped.
                dom.DomainUnload += appDomain_DomainUnload;
            }
        }

        void appDomain_DomainUnload(object sender, EventArgs e) {
            lock (this) {
                appDomain = null;
            }
        }

        public void _Stop() {
            lock (this) {
                if (appDomain != null) {
                    // Removed first so the unload below does not run the handler.
                    appDomain.DomainUnload -= appDomain_DomainUnload;

                    try {
                        Utils.Log("Before stop '{0}'", appDomain.FriendlyName);
                        AutoResetEvent complete_event = (AutoResetEvent)appDomain.GetData("COMPLETE_EVENT");
                        AutoResetEvent exit_event = (AutoResetEvent)appDomain.GetData("EXIT_EVENT");
                        // If either event is missing, the method logs and returns with the domain
                        // still loaded.
                        if (complete_event == null) {
                            Utils.Log("complete_event == null");
                            return;
                        }
                        if (exit_event == null) {
                            Utils.Log("exit_event == null");
                            return;
                        }
                        exit_event.Set();
                        
                        // Waits up to 5000 ms for the service to confirm it has finished; the
                        // domain is unloaded whether or not it did.
                        if (!complete_event.WaitOne(5000, false)) {
                            Utils.Log("{0}.{1}@{2} stop timed out", applicationName, applicationInstanceId, assemblePath);
                        } else {
                            Utils.Log("{0}.{1}@{2} stopped successfully", applicationName, applicationInstanceId, assemblePath);
                        }

                        try { AppDomain.Unload(appDomain); } catch { }
                        appDomain = null;
                        thread = null;
                    } catch (Exception e) {
                        Utils.Log(e);
                    }
                }
            }
        }

        /// <summary>The lease is taken in the service's domain; whether one is needed is read from its factory.</summary>
        public bool IsLicensed() {
            // Loads the assembly into this domain and builds a new factory on every call only to
            // read its licensed flag.
            bool isLicensed = false;
            ApplicationFactoryUtils.CreateFactory(Assembly.LoadFrom(assemblePath), applicationName, ref isLicensed);
            return isLicensed;
        }

        /// <summary>Acts as a lost lease does in the service's domain: the exit event stops the service.</summary>
        public void utest_SetLicenseFailed() {
            // Nothing happens for an unlicensed service.
            if (IsLicensed())
                _Stop();
        }

        /// <summary>
        /// Calls the object the service domain stored as REOPEN_LOGS.
        /// </summary>
        public void ReopenLogChannels() {
            ((IReopen)appDomain.GetData("REOPEN_LOGS")).Reopen();
        }

        #endregion
    }
}
