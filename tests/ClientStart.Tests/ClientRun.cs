using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Forms;
using DRAREREX.Application.Common;
using DRAREREX.Application.Common.CommandLine;
using DRAREREX.Application.LanriNix;
using DRAREREX.Application.LanriNix.CommandLine;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Application.Common.Controllers;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.WinFormControls;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace ClientStart.Tests
{
    // The client's start as 098's Program.runApplication makes it (its REST API and external-setup parts aside), run by
    // LoginTests as a process of its own, as the client reads its entry assembly. It continues past the licence notice,
    // and once the main window shows it writes "MainWindow" (its gRPC channels still open, the process is then ended by
    // the test), then the window's title; it ends with 2 when that did not happen within a minute. With CLIENT_RUN_RELOGIN
    // set it first logs off and in again (LoginTests). With CLIENT_RUN_DISCOVERY set the host list reports discovered
    // hosts on a worker thread, as HostNamesList does, once the connection window shows; it writes on which thread the
    // connection window's host list was filled.
    public static class ClientRun
    {
        private sealed class WorkerThreadHostNamesList : IHostNamesList
        {
            public event EventHandler DiscoverHostsUpdated;
            public int? ReadingThreadId;
            public IEnumerable<ConnectionNode> ConnectionNodes
            {
                get { ReadingThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId; return new ConnectionNode[0]; }
            }
            public void Refresh() { }
            public IObservable<ConnectionNode> Watch(string hostname) => Observable.Empty<ConnectionNode>();
            public void Discover() => System.Threading.Tasks.Task.Run(() => DiscoverHostsUpdated?.Invoke(this, EventArgs.Empty));
        }

        [STAThread]
        public static int Main(string[] args)
        {
            return Helpers.ParseArgsAndRun<UiCmdOptions>(args, opts => AppRunInitializer.DecorateRun((environment, storage) =>
            {
                var appFormFactory = new ApplicationFormFactory(environment);
                ServiceLocator.RegisterInstance<IApplicationFormFactory>(appFormFactory);
                using (var hostNamesList = new HostNamesList())
                using (var timer = new Timer { Interval = 200 })
                {
                    var discovery = Environment.GetEnvironmentVariable("CLIENT_RUN_DISCOVERY") != null ? new WorkerThreadHostNamesList() : null;
                    ServiceLocator.RegisterInstance<IHostNamesList>(discovery ?? (IHostNamesList)hostNamesList);
                    var appContext = new DRAREREX.Application.Common.AppContext(appFormFactory, storage);
                    var deadline = DateTime.Now.AddMinutes(1);
                    // CLIENT_RUN_RELOGIN: the first main window is logged off and the connection window's Connect
                    // logs in again; a theme image's texture is asked for in each session.
                    var relogin = Environment.GetEnvironmentVariable("CLIENT_RUN_RELOGIN") != null;
                    TemplateForm firstMain = null;
                    ITexture firstTexture = null;
                    var connectClicked = false;
                    var discovered = false;
                    timer.Tick += (s, e) =>
                    {
                        if (discovery != null && Application.OpenForms.OfType<ConnectionForm>().Any(f => f.Visible))
                        {
                            if (!discovered)
                            {
                                discovered = true;
                                discovery.ReadingThreadId = null;
                                discovery.Discover();
                            }
                            else if (discovery.ReadingThreadId != null)
                            {
                                Console.WriteLine("HostsFilledOn " + (discovery.ReadingThreadId == System.Threading.Thread.CurrentThread.ManagedThreadId ? "ui" : "worker"));
                                timer.Stop();
                                appContext.ExitThread();
                            }
                            return;
                        }

                        var main = Application.OpenForms.OfType<TemplateForm>().FirstOrDefault(f => f.IsMain && f.Visible && f != firstMain);
                        if (main != null && relogin)
                        {
                            var texture = ServiceLocator.GetInstance<ITextureManager>().CreateFromResource("SoundLevel.Slider", false);
                            if (firstMain == null)
                            {
                                firstMain = main;
                                firstTexture = texture;
                                deadline = DateTime.Now.AddMinutes(1);
                                appContext.FormControllers.OfType<MainFormController>().Single().ForceFormClose();
                                return;
                            }

                            Console.WriteLine("SecondLogin " + (ReferenceEquals(texture, firstTexture) ? "first session's texture" : "own texture"));
                        }

                        var connection = Application.OpenForms.OfType<ConnectionForm>().FirstOrDefault(f => f.Visible);
                        if (main == null && firstMain != null && connection != null && !connectClicked)
                        {
                            connectClicked = true;
                            connection.Controls.Find("_buttonConnect", true).OfType<Button>().Single().PerformClick();
                            return;
                        }

                        if (main != null)
                        {
                            timer.Stop();
                            Console.WriteLine("MainWindow");
                            Console.WriteLine(main.Text);
                            Console.WriteLine("ExportStatusSubscriber " + (ServiceLocator.GetInstanceOrDefault<DRAREREX.Framework.UI.Contracts.ExportStatus.IExportStatusSubscriber>() != null));
                            return;
                        }

                        var notice = Application.OpenForms.OfType<DemoModeNoticeForm>().FirstOrDefault(f => f.Visible);
                        if (notice != null)
                        {
                            notice.Controls.Find("_buttonContinueOrClose", true).OfType<Button>().Single().PerformClick();
                            return;
                        }

                        if (DateTime.Now > deadline)
                        {
                            timer.Stop();
                            appContext.ExitThread();
                        }
                    };
                    timer.Start();
                    appContext.OpenConnectionWindow();
                    Application.Run(appContext);
                    return 2;
                }
            }, new ApplicationEnvironment(opts), new MultiMonitorController(), "Test"));
        }
    }
}
