using System;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Application.Common;
using DRAREREX.Application.Common.CommandLine;
using DRAREREX.Application.LanriNix;
using DRAREREX.Application.LanriNix.CommandLine;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.WinFormControls;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace ClientStart.Tests
{
    // The client's start as 098's Program.runApplication makes it (its REST API and external-setup parts aside), run by
    // LoginTests as a process of its own, as the client reads its entry assembly. It continues past the licence notice,
    // and once the main window shows it writes "MainWindow" (its gRPC channels still open, the process is then ended by
    // the test), then the window's title; it ends with 2 when that did not happen within a minute.
    public static class ClientRun
    {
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
                    ServiceLocator.RegisterInstance<IHostNamesList>(hostNamesList);
                    var appContext = new DRAREREX.Application.Common.AppContext(appFormFactory, storage);
                    var deadline = DateTime.Now.AddMinutes(1);
                    timer.Tick += (s, e) =>
                    {
                        var main = Application.OpenForms.OfType<TemplateForm>().FirstOrDefault(f => f.IsMain && f.Visible);
                        if (main != null)
                        {
                            timer.Stop();
                            Console.WriteLine("MainWindow");
                            Console.WriteLine(main.Text);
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
