namespace DRAREREX.TALDEVO.WebApplication
{
    #region Using directives

    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Data.Entity.Infrastructure;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Web;
    using System.Web.Mvc;
    using System.Web.Routing;
    using System.Web.Security;

    using Drarerex.Analytics.DataAccess;
    using DRAREREX.DbUtility;
    using DRAREREX.DbUtility.Entities;
    using DRAREREX.Intellect.CommonPluginDataSource;
    using DRAREREX.Intellect.CommonPluginDataSource.Contracts;
    using DRAREREX.Intellect.Pos;
    using DRAREREX.Intellect.Pos.Contracts;
    using DRAREREX.Intellect.WorkTimeManagement;
    using DRAREREX.Intellect.WorkTimeManagement.Contracts;
    using DRAREREX.Localization;
    using DRAREREX.Logging;
    using DRAREREX.Reporting.Plugin;
    using DRAREREX.Reporting.Plugin.Licensing;
    using DRAREREX.Reporting.WebUI.ReportViewer;
    using DRAREREX.Reporting.WebUI.ReportViewer.Code;
    using DRAREREX.Reporting.WebUI.ReportViewer.Controllers;
    using DRAREREX.Reporting.WebUI.ReportViewer.ModelBinders;
    using DRAREREX.Reporting.WebUI.ReportViewer.Models;
    using DRAREREX.Reporting.WebUI.ReportViewer.PluginLib;
    using DRAREREX.Reporting.WebUI.ReportViewer.Scheduling;
    using DRAREREX.Reporting.WebUI.ReportViewer.Security;
    using PerpetuumSoft.Framework.Localization;
    using Unity;
    using Unity.Lifetime;

    #endregion

    /// <summary>
    /// The reporting site's application: at start it builds the Unity container (plug-in provider, licence
    /// validator, report repository, scheduler parts, storages), registers the plug-ins' areas, the routes, the
    /// model binders and the controller factory, seeds the default role groups and starts the scheduler of
    /// report tasks; on each request it puts the user's language in force.
    /// </summary>
    public class Global : HttpApplication
    {
        /// <summary>
        /// The folder of the localization files (SharpShooter language files) below the site's root.
        /// </summary>
        public const string LocalizationFolder = "~/App_Data/Localization";

        /// <summary>
        /// The language of the site's own resources, offered whatever localization files there are.
        /// </summary>
        private const string ResourcesCulture = "ru-RU";

        private static Scheduler _scheduler;

        /// <summary>
        /// The languages a user may choose: the resources' language and the language of each localization file.
        /// </summary>
        public static List<CultureInfo> GetSupportedCultureInfos()
        {
            var result = new List<CultureInfo> { CultureInfo.GetCultureInfo(ResourcesCulture) };
            var folder = HttpContext.Current.Server.MapPath(LocalizationFolder);
            if (Directory.Exists(folder))
            {
                foreach (var file in Directory.GetFiles(folder, "*.xml"))
                {
                    var localizationFile = new LocalizationFile();
                    using (var stream = File.OpenRead(file))
                    {
                        localizationFile.Read(stream);
                    }
                    CultureInfo culture;
                    try
                    {
                        culture = CultureInfo.CreateSpecificCulture(localizationFile.Culture);
                    }
                    catch (ArgumentException)
                    {
                        Log.Error("The localization file {0} names an unknown culture.", file);
                        continue;
                    }
                    if (result.All(c => c.TwoLetterISOLanguageName != culture.TwoLetterISOLanguageName))
                    {
                        result.Add(culture);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The site's own pages: {controller}/{action}/{id}; a missing id is an empty one (the model binders read
        /// it from the route values).
        /// </summary>
        public static void RegisterRoutes(RouteCollection routes)
        {
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");
            routes.MapRoute(
                "Default",
                "{controller}/{action}/{id}",
                new { controller = "MultiReport", action = "Index", id = string.Empty },
                new[] { typeof(MultiReportController).Namespace });
        }

        protected void Application_Start()
        {
            var localizationFolder = Server.MapPath(LocalizationFolder);
            Directory.CreateDirectory(localizationFolder);
            SharpShooterMultiLanguage.GetInstance(localizationFolder);

            MailConfigurationManager.UpdateMailConfigurationFile();

            var container = new UnityContainer();
            container.RegisterInstance(new LicenseValidator
            {
                ConnectionString = ConfigurationManager.ConnectionStrings["IntellectDB"].ConnectionString
            });
            container.RegisterType<IPluginProvider, PluginProvider>(new ContainerControlledLifetimeManager());
            container.RegisterInstance<IDbContextFactory<CoreDbContext>>(new DbContextFactory<CoreDbContext>("ReportSystemConnectionString"));
            container.RegisterType<IReportRepository, ReportRepository>(new ContainerControlledLifetimeManager());
            container.RegisterType<ITaskProvider, TaskProvider>(new ContainerControlledLifetimeManager());
            container.RegisterType<IEmailSender, EmailSender>();
            container.RegisterFactory<IWorkTimeStorage>(c => new WorkTimeStorage(ConfigurationManager.ConnectionStrings["IntellectDB"].ConnectionString));
            container.RegisterFactory<IStorage>(c => new CommonReportsStorage(ConfigurationManager.ConnectionStrings["IntellectDB"].ConnectionString));
            container.RegisterFactory<IBaseStorage>(c => new BaseStorage(ConfigurationManager.ConnectionStrings["IntellectDB"].ConnectionString));
            PluginFactory.PluginProvider = container.Resolve<IPluginProvider>();

            ModelMetadataProviders.Current = new PropertyTemplateMetadataProvider();
            ModelBinders.Binders.DefaultBinder = new ReportModelBinderProvider();
            var reportRepository = container.Resolve<IReportRepository>();
            ModelBinders.Binders.Add(typeof(Rule), new RuleBinder(reportRepository));
            ModelBinders.Binders.Add(typeof(ScheduleItem), new ScheduleBinder());
            ModelBinders.Binders.Add(typeof(Task), new TaskBinder(reportRepository));

            AreaRegistration.RegisterAllAreas(container);
            RegisterRoutes(RouteTable.Routes);
            ControllerBuilder.Current.SetControllerFactory(new ControllerFactory(container));

            reportRepository.ConvertToNewReportFormat();
            var roleGroupProvider = Roles.Provider as IRoleGroupProvider;
            if (roleGroupProvider != null)
            {
                roleGroupProvider.InitializeDefaultRoles();
            }

            _scheduler = new Scheduler(container.Resolve<ITaskProvider>());
            Log.Info("Report site started; {0} plug-in(s) registered.", PluginFactory.PluginProvider.Plugins.Count());
        }

        protected void Application_End()
        {
            if (_scheduler != null)
            {
                _scheduler.Dispose();
                _scheduler = null;
            }
        }

        /// <summary>
        /// The language a user chose in the profile (kept in the cache when saved), else the one of the
        /// "Language" cookie, becomes the request's culture.
        /// </summary>
        protected void Application_AcquireRequestState(object sender, EventArgs e)
        {
            var context = HttpContext.Current;
            string lang = null;
            if (context.User != null && context.User.Identity.IsAuthenticated)
            {
                lang = context.Cache["profileLanguage" + context.User.Identity.Name] as string;
            }
            if (string.IsNullOrEmpty(lang))
            {
                var cookie = context.Request.Cookies[AccountController.LanguageCookieName];
                lang = cookie != null ? cookie.Value : null;
            }
            if (string.IsNullOrEmpty(lang))
            {
                return;
            }
            try
            {
                var culture = CultureInfo.CreateSpecificCulture(lang);
                Thread.CurrentThread.CurrentUICulture = culture;
                Thread.CurrentThread.CurrentCulture = culture;
            }
            catch (ArgumentException)
            {
                Log.Warn("Unknown language {0} requested.", lang);
            }
        }
    }
}
