/*
 * Registers the "Common" plugin area and supplies CommonPluginImpl as its implementing plugin
 * type.
 */
using DRAREREX.Reporting.Plugin;

namespace DRAREREX.Reporting.CommonPlugin
{
	public class CommonReportsAreaRegistration : PluginRegistration
	{
		internal const string NAME = "Common";

		public override string AreaName
		{
			get { return NAME; }
		}

		protected override System.Type PluginType
		{
			get { return typeof(CommonPluginImpl); }
		}
	}
}
