using System;
using DRAREREX.Reporting.Plugin;

namespace DRAREREX.Reporting.WorkTime
{
    /// <summary>
    /// Registers the work-time plug-in's area; its pages live under "~/Worktime/" (WorktimePluginImpl.RootUrl and the
    /// settings pages).
    /// </summary>
    public class WorktimeAreaRegistration : PluginRegistration
    {
        internal const string NAME = "Worktime";

        public override string AreaName
        {
            get { return NAME; }
        }

        protected override Type PluginType
        {
            get { return typeof(WorktimePluginImpl); }
        }
    }
}
