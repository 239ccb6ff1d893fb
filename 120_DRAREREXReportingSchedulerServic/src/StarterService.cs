using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.ServiceProcess;
using System.Threading;
using System.Timers;

namespace DRAREREX.Reporting.SchedulerService
{
    public class StarterService : ServiceBase
    {
        public const string STARTER_SERVICE_NAME = "DRAREREX.Reporting.SchedulerService";

        #region Attributes
        private System.Timers.Timer _taskTimer;

        private IContainer components;
        #endregion

        #region Main
        static void Main(string[] args)
        {
            StarterService starterService = new StarterService();

            // ServiceBase.Run blocks until the Service Control Manager stops the service.
            if (!Debugger.IsAttached)
            {
                ServiceBase.Run(starterService);
                return;
            }

            DebugRun(starterService, args);
        }

        private static void DebugRun(StarterService service, string[] args)
        {
            // No Service Control Manager drives the process here, so OnStart and OnStop are called
            // directly.
            service.OnStart(args);
            Console.WriteLine("Service running in debug mode.");
            Console.WriteLine("  Q.  Quit");

            while (true)
            {
                string line = Console.ReadLine();
                // Only an exact uppercase "Q" ends the loop. At end of input ReadLine returns
                // null, so polling continues every 500 ms.
                if (line == "Q")
                    break;

                Thread.Sleep(500);
            }

            service.OnStop();
        }

        #endregion

        #region Methods
        public StarterService()
        {
            InitializeComponent();

            this.ServiceName = StarterService.STARTER_SERVICE_NAME;
            this.EventLog.Source = StarterService.STARTER_SERVICE_NAME;
            this.EventLog.Log = "Application";

            // These Flags set whether or not to handle that specific
            //  type of event. Set to true if you need it, false otherwise.
            this.AutoLog = true;

            _taskTimer = new System.Timers.Timer();
        }

        protected override void OnStart(string[] args)
        {
            // Milliseconds, so the default 5000 means one request every 5 seconds. A value of zero
            // or less makes the setter throw.
            _taskTimer.Interval = StarterServiceConfigSection.Instance.RepeatInterval;
            // Attached here and detached in OnStop, so stopping and starting again does not attach
            // the handler twice.
            _taskTimer.Elapsed += taskTimer_Elapsed;
            _taskTimer.Enabled = true;
            // The first Elapsed comes only after a full interval, so one request is sent
            // immediately. The handler does not read e, so null is passed.
            taskTimer_Elapsed(this, null);
        }

        protected override void OnStop()
        {
            _taskTimer.Enabled = false;
            _taskTimer.Elapsed -= taskTimer_Elapsed;
        }

        /// <summary>
        /// Evento en el que ejecutamos la tarea programada
        /// </summary>
        private void taskTimer_Elapsed(Object sender, ElapsedEventArgs e)
        {
            // Elapsed runs on a thread-pool thread. A request slower than the interval can overlap
            // the next one. Any failure, including a bad url or a null Instance, is dropped and
            // the next tick tries again.
            try
            {
                String url = StarterServiceConfigSection.Instance.Url;
                WebClient client = new WebClient();
                Uri uri = new Uri(url);               
                client.DownloadString(uri);
            }
            catch (System.Net.WebException ) { }
            catch (Exception) { }
            return;

        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #endregion

    }
}
