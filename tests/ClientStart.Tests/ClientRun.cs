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
    // LoginTests as a process of its own, as the client reads its entry assembly. It continues past the licence notice
    // and ends once the connection is complete: 0 when both happened, 2 when not within a minute.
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
                    bool noticeSeen = false, connected = false;
                    timer.Tick += (s, e) =>
                    {
                        var notice = Application.OpenForms.OfType<DemoModeNoticeForm>().FirstOrDefault(f => f.Visible);
                        if (notice != null)
                        {
                            noticeSeen = true;
                            notice.Controls.Find("_buttonContinueOrClose", true).OfType<Button>().Single().PerformClick();
                            return;
                        }

                        connected = noticeSeen && ServiceLocator.GetInstanceOrDefault<IBusinessLayerProvider>() != null
                            && !Application.OpenForms.OfType<ConnectionForm>().Any(f => f.Visible);
                        if (connected || DateTime.Now > deadline)
                        {
                            timer.Stop();
                            appContext.ExitThread();
                        }
                    };
                    timer.Start();
                    appContext.OpenConnectionWindow();
                    Application.Run(appContext);
                    return noticeSeen && connected ? 0 : 2;
                }
            }, new ApplicationEnvironment(opts), new MultiMonitorController(), "Test"));
        }
    }
}
