using DRAREREX.Reporting.Plugin;

namespace DRAREREX.Reporting.WebUI.ReportViewer
{
	/// <summary>
	/// The site's one plug-in provider, for the parts that ASP.NET or WCF create themselves (the role provider,
	/// the configuration service) and so cannot be handed it by the Unity container. Set once at start-up.
	/// </summary>
	public static class PluginFactory
	{
		public static IPluginProvider PluginProvider { get; internal set; }
	}
}
