/*
 * Serves the report viewer's entry pages and the menus and tab strips that other views render as
 * child actions, building them from static page lists plus the root pages of loaded plugins.
 * Plugin root pages come from getPluginsRootPages, which filters plugins by availability, by
 * configuration switches and, unless told otherwise, by the current user's roles. getPagesByType
 * then walks each root page tree to pick out pages of one type. Profile tabs put the built-in
 * profile group first, and admin tabs put the security and general groups first, each followed by
 * plugin groups that have at least one matching page. The page lists are static and shared by
 * every controller instance.
 */
namespace DRAREREX.Reporting.WebUI.ReportViewer.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Web.Mvc;
    using System.Linq;
    using System.ComponentModel;
    using System.Web.Security;

    using DRAREREX.Logging;
    using DRAREREX.Reporting.Plugin;
    using DRAREREX.Reporting.Plugin.Licensing;
    using DRAREREX.Reporting.Utility;
    using DRAREREX.Reporting.WebUI.ReportViewer.ViewModels;
    using DRAREREX.Localization;

    /// <summary>
    /// Reports and chart controller.
    /// </summary>
    [License(IntellectName = "WEB_REPORT")]
    [AjaxAuthorize]
    [HandleError]
    public class MultiReportController : System.Web.Mvc.Controller
    {
        /// <summary>
        /// Supplies the available plugins; it is set once in the constructor and read only by
        /// getPluginsRootPages.
        /// </summary>
        private readonly IPluginProvider _pluginProvider;

        /// <summary>
        /// scheduler page list
        /// </summary>
        private static Page[] schedulerPages = new Page[] {
            new Page("Rules", "ReportViewer", "Rules", "~/Rule/Rules", PageType.Administration),
            new Page("Schedules", "ReportViewer", "Schedules", "~/Schedule/Index", PageType.Administration),
            new Page("Tasks", "ReportViewer", "Tasks", "~/Task/Tasks", PageType.Administration)
        };

        /// <summary>
        /// Security group of the admin tabs, which RenderAdminTabs shows only to administrators.
        /// </summary>
        private static Page[] securityPages = new Page[] {
            new Page("EmailSettings", "ReportViewer", "EmailSettings", "~/Mail/EmailSettings", PageType.Administration),
            new Page("MembershipUsers", "ReportViewer", "MembershipUsers", "~/Security/MembershipUsers", PageType.Administration),
            new Page("Roles", "ReportViewer", "Roles", "~/Security/Roles", PageType.Administration),
            new Page("RoleGroups", "ReportViewer", "RoleGroups", "~/Security/RoleGroups", PageType.Administration)
        };

        /// <summary>
        /// Always shown as the first profile tab group, ahead of any plugin account pages.
        /// </summary>
        private static Page[] profilePages = new Page[] {
            new Page("Profile", "ReportViewer", "Profile", "~/Account/Profile", PageType.Account)
        };

        /// <summary>
        /// Kept as a List rather than an array so the constructor can append ImportData; because it
        /// is static, that append outlives the request and is seen by every later instance.
        /// </summary>
        private static List<Page> generalPages = new List<Page>
        {
            new Page("DBUpdate", "ReportViewer", "DBUpdate", "~/General/DBUpdate"),
            new Page("SharedSettings", "ReportViewer", "SharedSettings", "~/General/SharedSettings"),
            new Page("VideoPlayerSettings", "ReportViewer", "VideoPlayerSettings", "~/General/VideoPlayerSettingsAction")
        };

        /// <summary>
        /// enable customer behaviour plugin setting
        /// </summary>
        private static bool isCustomerBehaviorPluginEnabled
        {
            get
            {
                // A missing key falls back to "false". Text that bool.Parse rejects, such as "yes"
                // or "1", throws and is caught here, so only "true" text in any casing enables the
                // plugin.
                try
                {
                    return bool.Parse(ConfigurationManager.AppSettings["EnableCustomerBehaviourPlugin"] ?? "false");
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// enable railway plugin setting
        /// </summary>
        private static bool isRailwayPluginEnabled
        {
            get
            {
                // Same rule as the customer behaviour switch: a missing or unreadable value leaves
                // the Railway plugin hidden.
                try
                {
                    return bool.Parse(ConfigurationManager.AppSettings["EnableRailwayPlugin"] ?? "false");
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Report Manager Controller constructor. Initializes plugin provider's property. 
        /// </summary>
        /// <param name="pluginProvider">
        /// Plugin provider
        /// </param>
        /// <param name="validator">
        /// License validator.
        /// </param>
        /// <exception cref="LicenseException">
        /// Happens when license not enabled.
        /// </exception>
        public MultiReportController(IPluginProvider pluginProvider, LicenseValidator validator)
        {
            // The license check runs first, so an unlicensed request fails while the controller is
            // being built and the provider field is never assigned.
            if (!validator.IsAllowed(typeof(MultiReportController)))
                throw new LicenseException(
                    typeof(MultiReportController), this, DRAREREX.Reporting.WebUI.ReportViewerResources.Resources.InvalidLicense);

            this._pluginProvider = pluginProvider;

            if (bool.Parse(ConfigurationManager.AppSettings["ExportTabEnabled"] ?? "false"))
            {
                // A controller is constructed per request, so this Any check keeps the shared list
                // to a single ImportData entry. The second request finds it already present and
                // skips the add.
                if(!generalPages.Any(t=>t.Name == "ImportData"))
                    generalPages.Add(new Page("ImportData", "ReportViewer", "ImportData", "~/General/ImportData"));
            }
        }

        /// <summary>
        /// Default action.
        /// </summary>
        /// <returns>
        /// View representation.
        /// </returns>
        [AcceptVerbs(HttpVerbs.Get)]
        [ActionName("Index")]
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// Administration action.
        /// </summary>
        /// <returns>
        /// Result view.
        /// </returns>
        [HttpGet]
        public ActionResult Admin()
        {
            // Non-administrators are sent back to Index, and administrators go straight to the
            // membership users page, which is the first security tab.
            if (!Roles.IsUserInRole("Administrator"))
                return RedirectToAction("Index");
            return RedirectToAction("MembershipUsers", "Security", new { redirectControllerName = string.Empty });
        }

        /// <summary>
        /// Handles plugin menu rendering request. 
        /// </summary>
        /// <returns>
        /// Result view.
        /// </returns>
        public ActionResult RenderPluginMenu()
        {
            // Uses the role-filtered overload, so the menu lists only plugins whose allowed roles
            // include one held by the current user.
            return View("PluginMenu", this.getPluginsRootPages());
        }

        /// <summary>
        /// Handles admin plugin menu rendering request.
        /// </summary>
        /// <returns>
        /// View representation result.
        /// </returns>
        public ActionResult RenderPluginAdminMenu()
        {
            // A single entry that points the admin menu at user management.
            var pages = new List<IPageDescriptor>
                            {
                                new Page("Admin", "ReportViewer", "Administration", "~/Security/MembershipUsers",
                                         PageType.Administration)
                            };

            // Non-administrators get an EmptyResult, so the child action renders nothing instead
            // of failing.
            if (Roles.IsUserInRole("Administrator"))
                return View("AdminMenu", pages);

            return new EmptyResult();
        }

        /// <summary>
        /// Returns metadata page list with specific page type.
        /// </summary>
        /// <param name="p">
        /// Metadata page.
        /// </param>
        /// <param name="pageType">
        /// Page type.
        /// </param>
        /// <returns>
        /// Metadata page list.
        /// </returns>
        private static IEnumerable<IPageDescriptor> getPagesByType(IPageDescriptor p, PageType pageType)
        {
            var result = new List<IPageDescriptor>();

            // The delegate is declared as null first so that the lambda can call itself
            // recursively through the variable.
            Action<IPageDescriptor> traverse = null;
            traverse = n => {
                // This is a depth-first walk with each parent checked before its children. For
                // example, an Account root with an Administration child that has an Account
                // grandchild yields the root and then the grandchild when asked for Account.
                if (n.PageType == pageType)
                    result.Add(n);

                // A null ChildPages ends the recursion at a leaf; an empty collection does the
                // same.
                if (n.ChildPages != null)
                    n.ChildPages.ToList().ForEach(traverse);
            };
            traverse(p);

            return result;
        }

        /// <summary>
        /// Renders profile tabs.
        /// </summary>
        /// <returns>
        /// View representation.
        /// </returns>
        public ActionResult RenderProfileTabs()
        {
            // Passing false applies role filtering, so profile tabs come only from plugins the
            // user is allowed to use.
            var plugins = this.getPluginsRootPages(false);

            // getPagesByType walks each tree twice, once to drop plugins with no Account pages and
            // once to build the group.
            var list = plugins
                .Where(p => getPagesByType(p, PageType.Account).Count() > 0)
                .Select(p => new ProfileTabsViewModel.PageList(p.DisplayName, getPagesByType(p, PageType.Account)))
                .ToList();

            // Union yields the built-in profile group first and then the plugin groups in
            // plugin-name order, dropping any that compare equal to one already yielded.
            var page = new ProfileTabsViewModel(this.Request,
                new[] { new ProfileTabsViewModel.PageList(SharpShooterMultiLanguage.GetInstance()
                    .GetString("AdminPanel", "Profile"), profilePages) 
                }.Union(list).ToArray());

            return View("ProfileTabs", page);
        }

        /// <summary>
        /// Renders scheduler tabs.
        /// </summary>
        /// <returns>
        /// View representation.
        /// </returns>
        public ActionResult RenderSchedulerTabs()
        {
            // This app-relative path uses the same "~/..." form as the Page URLs and is handed to
            // the view model along with the single scheduler group.
            var currentUrl = this.Request.AppRelativeCurrentExecutionFilePath;

            var page = new AdminTabsViewModel(currentUrl, 
                new[] { new AdminTabsViewModel.PageList(SharpShooterMultiLanguage.GetInstance()
                    .GetString("AdminPanel", "Scheduler"), schedulerPages) 
                });

            return View("AdminTabs", page);
        }

        /// <summary>
        /// Renders admin tabs.
        /// </summary>
        /// <returns>View representation.</returns>
        public ActionResult RenderAdminTabs()
        {
            // Passing true skips role filtering, so an administrator sees the admin pages of every
            // enabled, available plugin, whatever roles the plugin allows.
            var plugins = this.getPluginsRootPages(true);

            var pluginAdminSections =
                plugins.Where(p => getPagesByType(p, PageType.Administration).Count() > 0)
                    .Select(
                        p => new AdminTabsViewModel.PageList(p.DisplayName, getPagesByType(p, PageType.Administration)))
                    .ToList();

            // The plugin groups are built before this check, but they reach a view only for
            // administrators; everyone else gets an EmptyResult.
            if (Roles.IsUserInRole("Administrator"))
            {
                var currentUrl = this.Request.AppRelativeCurrentExecutionFilePath;

                // The order is fixed as Security, then General, then the plugin groups sorted by
                // plugin name.
                var page = new AdminTabsViewModel(currentUrl,
                    new AdminTabsViewModel.PageList[] {
                        new AdminTabsViewModel.PageList(
                            SharpShooterMultiLanguage.GetInstance().GetString("AdminPanel", "Security"), securityPages),
                        new AdminTabsViewModel.PageList(
                            SharpShooterMultiLanguage.GetInstance().GetString("AdminPanel", "General"), generalPages),
                    }
                    .Union(pluginAdminSections).ToArray());

                return View("AdminTabs", page);
            }
            
            return new EmptyResult();
        }

        /// <summary>
        /// The parameterless overload defaults to filtering by the current user's roles.
        /// </summary>
        private IEnumerable<IPageDescriptor> getPluginsRootPages()
        {
            return this.getPluginsRootPages(false);
        }

        private IEnumerable<IPageDescriptor> getPluginsRootPages(bool ignoreAllowed)
        {
            // As an iterator, nothing here runs until the caller enumerates the sequence. Each
            // enumeration repeats the filtering, the logging and the RefreshPlugin calls.
            var plugins = this._pluginProvider.AvailablePlugins.Where(q => q.IsAvialible()).OrderBy(p => p.Name);

            foreach (var plugin in plugins)
            {
                // This plugin is skipped whatever the configuration says.
                if (plugin.Name == "DemoPlugin")
                {
                    Log.Debug("DemoPlugin disbled");
                    continue;
                }

                if (!isCustomerBehaviorPluginEnabled && plugin.Name == "CustomerBehavior")
                {
                    Log.Debug("CustomerBehaviour plugin disbled via web.config settings");
                    continue;
                }

                if (!isRailwayPluginEnabled && plugin.Name == "Railway")
                {
                    Log.Debug("Railway plugin disbled via web.config settings");
                    continue;
                }

                if (!ignoreAllowed)
                {
                    // A plugin whose AllowRoles is empty is never yielded while filtering is on,
                    // because Any over an empty sequence is false.
                    if (!plugin.AllowRoles.Any(r => Roles.IsUserInRole(r)))
                    {
                        continue;
                    }
                }

                // The refresh happens just before RootPage is read, and only for plugins that
                // passed every filter; skipped plugins are never refreshed.
                plugin.RefreshPlugin();
                yield return plugin.RootPage;
            }

            yield break;
        }

        /// <summary>
        /// Overrides to log unhandled exceptions.
        /// </summary>
        /// <param name="filterContext">
        /// Filter context.
        /// </param>
        protected override void OnException(ExceptionContext filterContext)
        {
            // The exception is logged first, and the base class then decides how it is handled,
            // including the result shown to the user.
            Log.Error(filterContext.Exception, "MultiReportController unhandled exception.");
            base.OnException(filterContext);
        }
    }
}
