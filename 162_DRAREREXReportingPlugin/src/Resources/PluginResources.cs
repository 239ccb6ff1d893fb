namespace DRAREREX.Reporting.Plugin.Resources
{
    using System.Resources;

    /// <summary>
    /// Strongly typed access to the strings of PluginResources.resx (the strings the code names by property).
    /// </summary>
    public class PluginResources
    {
        private static ResourceManager resourceMan;

        internal PluginResources()
        {
        }

        public static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("DRAREREX.Reporting.Plugin.Resources.PluginResources", typeof(PluginResources).Assembly);
                }
                return resourceMan;
            }
        }

        public static string BuiltinRoles_Administrator_Description
        {
            get { return ResourceManager.GetString("BuiltinRoles_Administrator_Description"); }
        }

        public static string BuiltinRoles_Administrator_DisplayName
        {
            get { return ResourceManager.GetString("BuiltinRoles_Administrator_DisplayName"); }
        }

        public static string False
        {
            get { return ResourceManager.GetString("False"); }
        }

        public static string Format
        {
            get { return ResourceManager.GetString("Format"); }
        }

        public static string OrientationLandscape
        {
            get { return ResourceManager.GetString("OrientationLandscape"); }
        }

        public static string OrientationPortrait
        {
            get { return ResourceManager.GetString("OrientationPortrait"); }
        }

        public static string StatusFilterAll
        {
            get { return ResourceManager.GetString("StatusFilterAll"); }
        }

        public static string True
        {
            get { return ResourceManager.GetString("True"); }
        }
    }
}
