namespace DRAREREX.Reporting.IncidentManager.Properties
{
    /// <summary>The part's strings (Properties/Resources.resx).</summary>
    public class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal Resources()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("DRAREREX.Reporting.IncidentManager.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string IncidentManagerReports
        {
            get { return ResourceManager.GetString("IncidentManagerReports", Culture); }
        }

        public static string IncidentManagerReportsResult
        {
            get { return ResourceManager.GetString("IncidentManagerReportsResult", Culture); }
        }

        public static string IncidentManagerRoles_IncidentManagerOperator_DisplayName
        {
            get { return ResourceManager.GetString("IncidentManagerRoles_IncidentManagerOperator_DisplayName", Culture); }
        }

        public static string IncidentManagerRoles_IncidentManagerOperator_Description
        {
            get { return ResourceManager.GetString("IncidentManagerRoles_IncidentManagerOperator_Description", Culture); }
        }
    }
}
