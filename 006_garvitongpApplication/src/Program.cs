/*
 * Entry point of a service hosted in its own AppDomain; the host passes events in and reads
 * results through named AppDomain data slots. Main connects to the local naming service, loads the
 * assembly and factory named on the command line, and takes a license lease when the factory asks
 * for one. It then loads the configuration and creates the application in its naming container.
 * After that it signals the host and blocks until the exit event is set by the host, the service
 * or a lost lease, then tears everything down and signals completion through a second event. The
 * remaining types are the cross-domain log-reopen hook and the container and factory interfaces.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;
using garvito.ngp.Common;
using garvito.ru.InfraServer;

namespace garvito.ngp.Application
{
    delegate void ReopenLogsDelegate();

    public interface IReopen
    {
        void Reopen();
    }

    /// <summary>
    /// A MarshalByRefObject, so the host domain calls Reopen through a proxy and the delegate runs
    /// in this domain.
    /// </summary>
    class ReopenImpl : MarshalByRefObject, IReopen
    {
        ReopenLogsDelegate handler;

        public ReopenImpl(ReopenLogsDelegate handler)
        {
            this.handler = handler;
        }

        #region IReopen Members

        public void Reopen()
        {
            handler();
        }

        #endregion
    }

    class Program
    {
        private static AutoResetEvent init_event;
        private static LicenseChecker theLicChecker = null;

        static int Main(string[] args)
        {
            // The host may supply its own initialization event; without one, a local event that
            // only this method sets is used instead.
            init_event = (AutoResetEvent) AppDomain.CurrentDomain.GetData("INITIALIZED_EVENT");
            if (init_event == null)
                init_event = new AutoResetEvent(false);
            Thread.CurrentThread.Name = "Main: " + AppDomain.CurrentDomain.FriendlyName;

            string logName = AppDomain.CurrentDomain.FriendlyName + ".log";
            Utils.InitLogger(logName, Utils.ELogLevel.DEBUG);
            Utils.Log("New run");

            #region Reopen log
            AppDomain.CurrentDomain.SetData("REOPEN_LOGS", new ReopenImpl(OnReopenLogs));
            #endregion

            Utils.Log("Domain '{0}' loaded: {1}",
                      AppDomain.CurrentDomain.FriendlyName,
                      String.Join(", ", args));

            AppDomain.CurrentDomain.AssemblyLoad += new AssemblyLoadEventHandler(CurrentDomain_AssemblyLoad);

            try
            {
                // Server-style init so callbacks into this domain's objects can arrive; the root
                // is named "hosts/localhost".
                IContainer rootNC = CorbaUtils.InitCorba("localhost", Utils.TaoMainPort);

                //рукописный парсинг командной строки
                string filePath = args[0];
                // Expected arguments are assembly path, factory type name, instance name and
                // config name; fewer than four throws IndexOutOfRangeException, which the catch
                // below reports as a failure.
                string typeName = args[1];
                string name = args[2];
                string configName = args[3];
                // fullName names both the application's naming context and its configuration
                // document: type "Foo" with name "Bar" gives "Foo.Bar", which ConvertName splits
                // into id "Foo" and kind "Bar".
                string fullName = typeName + '.' + name;

                AutoResetEvent wait_event = new AutoResetEvent(false);
                AutoResetEvent post_event = new AutoResetEvent(false);
                // Published for the host domain: setting EXIT_EVENT ends the wait below, and
                // COMPLETE_EVENT is set once shutdown finishes.
                AppDomain.CurrentDomain.SetData("EXIT_EVENT", wait_event);
                AppDomain.CurrentDomain.SetData("COMPLETE_EVENT", post_event);

                bool license = false;
                IApplicationFactory factory = ApplicationFactoryUtils.CreateFactory(
                    System.Reflection.Assembly.LoadFrom(filePath), typeName, ref license);

                // if namespace is requires license we'll get one beforehand
                if (license)
                {
                    LicenseService ls = (LicenseService)rootNC.FindExternalObject("LicenseService/Server");
                    if (ls == null)
                        throw new ApplicationException("License service is not available");
                    // The exit event is handed to the checker so that a failed lease renewal ends
                    // the wait below just like a normal stop request.
                    theLicChecker = new LicenseChecker(typeName, 1, ls, wait_event);
                    theLicChecker.Start();
                }
                IContainerNamed theAppContainer = CorbaUtils.GetAppContainer(rootNC, fullName);

                // The full object name becomes the factory's key, so a second instance with the
                // same name is refused.
                ObjectName objectInfo = new ObjectName(ENameType.NT_FULL, "", Environment.MachineName, typeName, name);
                name = objectInfo.ToString();
                BaseCorbaService.RegisterExitEvent(wait_event);

                if (!factory.CreateApplication(theAppContainer, name,
                                               CorbaUtils.LoadConfig(rootNC, fullName, factory.ConfigurationType)))
                    throw new ApplicationException("Application already exists");

                // Tells the host that startup finished.
                init_event.Set();

                wait_event.WaitOne();
                // From here on init_event means completion, so both the final Set and a failure
                // during shutdown signal COMPLETE_EVENT instead of the startup event.
                init_event = post_event;

                #region Exit event handling
                if (theLicChecker != null)
                {
                    theLicChecker.Stop();
                    theLicChecker = null;
                }

                Utils.Log("Service '{0}' stopping...", AppDomain.CurrentDomain.FriendlyName);

                // Teardown order: container first, then the application object, then CORBA itself.
                theAppContainer.Dispose();
                factory.DestroyApplication(name);


                CorbaUtils.DeinitCorba();
                GC.Collect();

                Utils.Log("Service '{0}' stopped", AppDomain.CurrentDomain.FriendlyName);

                init_event.Set();
                #endregion

                return 0;
            }
            catch (Exception ex)
            {
                try
                {
                    if (theLicChecker != null)
                        theLicChecker.Stop();
                }
                catch { }

                Utils.Log("Domain '{0}' failure: {1}", AppDomain.CurrentDomain.FriendlyName, ex.ToString());
                // The host can read the failure from the EXCEPTION slot. The following Set wakes
                // it whether it waits for startup or, after the exit wait, for completion.
                AppDomain.CurrentDomain.SetData("EXCEPTION", ex);
                try
                {
                    init_event.Set();
                }
                catch { }

                return 1;
            }
            finally
            {
                // Runs on success and on failure, after the final event was set.
                Utils.ShutdownLogger();
            }
        }

        /// <summary>
        /// Location can throw for assemblies that have no file; the path is then logged as "???".
        /// </summary>
        static void CurrentDomain_AssemblyLoad(object sender, AssemblyLoadEventArgs args)
        {
            string path = "???";
            try
            {
                path = args.LoadedAssembly.Location;
            }
            catch { }
            Utils.Log(
                    "Assembly {0} loaded from {1}",
                    args.LoadedAssembly.FullName,
                    path);
        }
        static void OnReopenLogs() { Utils.Log("Reopen Logs"); }
    }

    #region IDLSERVER INTERFACE IMPLIMENTATION
    /// <summary>
    /// Factory that creates and destroys applications inside the app domain.
    /// </summary>
    public interface IApplicationFactory
    {
        /// <summary>
        /// Returns false when objectId already exists.
        /// </summary>
        bool CreateApplication(IContainerNamed theAppContainer, string objectId, object configuration);
        void DestroyApplication(string objectId);
        /// <summary>
        /// Tells LoadConfig which shape to produce for the configuration passed to
        /// CreateApplication.
        /// </summary>
        Type ConfigurationType
        {
            get;
        }
    }



    /// <summary>
    /// IContainer management interface
    /// </summary>
    public interface IContainer : IDisposable
    {
        void Clear();
        void Remove(IContainer subcontainer);
        IContainerNamed CreateContainer(string name, bool isAdvertise);
        IContainerTrans CreateContainer();
        /// <summary>
        /// Looks up an object by a naming path such as "LicenseService/Server"; GetAppContainer
        /// passes null and casts the result to the root naming context.
        /// </summary>
        MarshalByRefObject FindExternalObject(string name);

        omg.org.CosNaming.NamingContextExt RootNamingContext
        {
            get;
        }
    }

    /// <summary>
    /// IContainer management interface - named container
    /// </summary>
    public interface IContainerNamed : IContainer, IDictionary<string, BaseCorbaService>
    {
        string Name
        { get; }
    }

    #endregion
}
