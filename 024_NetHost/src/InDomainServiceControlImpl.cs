/*
 * Runs a service's application inside the host's own AppDomain through an IApplicationFactory
 * found in its assembly. Assemblies and factories are loaded once per process and cached in a
 * static map shared by every instance, keyed first by assembly path and then by application name.
 * Start takes a licence lease when the factory marks the application as licensed, loads the
 * configuration and asks the factory to create the application. _Stop releases the lease and
 * destroys the application. The service registers itself as "ServiceControl" in a container named
 * "type.objectId".
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using garvito.ngp.Application;
using garvito.ru.InfraServer;
using garvito.ru.Lifecycle;
using garvito.ru.Lifecycle.ServiceControl_package;
using EStatus = garvito.ru.Lifecycle.ServiceControl_package.EStatus;

namespace NetHost {
    public class InDomainServiceControlImpl : BaseCorbaService, ServiceControl {
        private String assemblePath;
        private String applicationName;
        private String applicationInstanceId;
        private String configuration;
        /// <summary>
        /// Holds the last result of CreateApplication; it is true only between a successful Start
        /// and the next _Stop.
        /// </summary>
        private bool started;
        /// <summary>
        /// Filled by GetFactory through its ref parameter the first time this instance loads its
        /// factory.
        /// </summary>
        private bool isLicensed;

        private IContainer theRootContainer;
        private IContainerNamed theServiceContainer;
        /// <summary>
        /// Checker for the current lease; _Stop stops it whenever it is set.
        /// </summary>
        private InDomainLicenseChecker theLicChecker;
        private IApplicationFactory factory;

        internal InDomainServiceControlImpl(
            IContainer theRootContainer, 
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

            theServiceContainer.Add("ServiceControl", this);
        }

        public override void Dispose() {
            // Stops the application before the container it was created in is removed.
            _Stop();
            theRootContainer.Remove(theServiceContainer);

            base.Dispose();
        }

        #region ServiceControl Members

        public EStatus GetStatus() {
            return started ? EStatus.ESRunning : EStatus.ESStopped;
        }

        public void Start() {
            // Starting a running service does nothing, so Start can be repeated, as UpdateStates
            // in HostProcessImpl does.
            if (started) {
                return;
            }

            lock (this) {
                Object config;

                try {
                    if (factory == null) {
                        //Not already loaded, get factory
                        factory = GetFactory(assemblePath, applicationName, ref isLicensed);
                    }

                    // Every start of a licensed service takes a lease, not only the one that loaded the factory.
                    if (isLicensed) {
                        LicenseService lic = (LicenseService)theRootContainer.FindExternalObject("LicenseService/Server");
                        if (lic == null)
                            throw new ApplicationException("License service is not available");

                        // Kept only once it holds a lease: Stop releases the lease it has.
                        InDomainLicenseChecker checker = new InDomainLicenseChecker(applicationName, 1, lic, this);
                        checker.Start();
                        theLicChecker = checker;
                    }

                    // The configuration is looked up under "type.instanceId", e.g. "Svc.7", and
                    // read as the type the factory asks for.
                    config = CorbaUtils.LoadConfig(theRootContainer,
                                    applicationName + '.' + applicationInstanceId,
                                    factory.ConfigurationType);
                }
                catch (Exception ex) {
                    // Any failure up to here, such as a missing licence service or an assembly
                    // that cannot load, releases a lease already taken and is reported as
                    // NotStarted.
                    if (theLicChecker != null)
                        theLicChecker.Stop();

                    throw new NotStarted { Reason = ex.Message };
                }

                try {
                    // A false result leaves the service stopped without raising an exception.
                    started = factory.CreateApplication(theServiceContainer, applicationInstanceId, config);
                } catch (Exception ex) {
                    if (theLicChecker != null)
                        theLicChecker.Stop();

                    // Errors from CreateApplication become XBadConfiguration: its own instances
                    // pass unchanged, a BadConfigurationException is reported as a bad config
                    // document, and anything else as a bad environment.
                    if (ex is XBadConfiguration)
                        throw;

                    XBadConfiguration xc = new XBadConfiguration();
                    if (ex is BadConfigurationException) {
                        xc.eReason = EXReason.EXBadConfigDocument;
                    } else {
                        xc.eReason = EXReason.EXBadEnvironment;
                    }
                    xc.sExplanation = ex.Message;
                    throw xc;
                }
            }
            return;
        }

        public bool IsLicensed() {
            return isLicensed;
        }

        /// <summary>Acts as a lost lease does: the licence checker stops the service.</summary>
        public void utest_SetLicenseFailed() {
            if (theLicChecker != null)
                theLicChecker.DoStop();
        }

        public void _Stop() {
            lock (this) {
                if (theLicChecker != null)
                    theLicChecker.Stop();

                if (started) {
                    // The application is destroyed only if it was created, so a second _Stop only
                    // stops the checker again.
                    factory.DestroyApplication(applicationInstanceId);
                    started = false;
                }
            }
        }

        /// <summary>
        /// Cache entry for one assembly: the loaded assembly, its factories by application name,
        /// and each factory's licensed flag, which is always added together with its factory.
        /// </summary>
        private class AsmInfo {
            public Assembly assembly;
            public Dictionary<String, IApplicationFactory> applications;
            public Dictionary<String, bool> licensed = new Dictionary<String, bool>();
        }
        
        /// <summary>
        /// Shared by all instances. Its own lock guards only the lookup and loading of assemblies,
        /// and each entry's lock guards that entry's factories.
        /// </summary>
        private static Dictionary<String, AsmInfo> assemblies = new Dictionary<String, AsmInfo>();
        private static IApplicationFactory GetFactory(String assemblyPath, String applicationName, ref bool isLicensed) {
            AsmInfo asmInfo;

            // If LoadFrom throws, no entry is added, so the next call with the same path tries
            // again.
            lock (assemblies) {
                if (assemblies.ContainsKey(assemblyPath)) {
                    asmInfo = assemblies[assemblyPath];
                } else {
                    asmInfo = new AsmInfo();
                    asmInfo.assembly = Assembly.LoadFrom(assemblyPath);
                    asmInfo.applications = new Dictionary<string, IApplicationFactory>();
                    assemblies.Add(assemblyPath, asmInfo);
                }
            }

            IApplicationFactory factory;

            lock (asmInfo) {
                if (asmInfo.applications.ContainsKey(applicationName)) {
                    factory = asmInfo.applications[applicationName];
                    // A cached factory also supplies its cached licensed flag, because the flag is
                    // only computed by CreateFactory.
                    isLicensed = asmInfo.licensed[applicationName];
                } else {
                    // A factory that fails to be created is not cached, so the next Start tries
                    // again.
                    factory = ApplicationFactoryUtils.CreateFactory(asmInfo.assembly, applicationName, ref isLicensed);
                    asmInfo.applications.Add(applicationName, factory);
                    asmInfo.licensed.Add(applicationName, isLicensed);
                }
                return factory;
            }
        }
        #endregion
    }
}
