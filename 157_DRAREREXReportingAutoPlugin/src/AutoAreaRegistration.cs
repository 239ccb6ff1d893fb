/*
 * Registers the plugin area under the name "Auto" and reports AutoPluginImpl as the plugin type to
 * the PluginRegistration base class.
 */
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.SharedFunctionality;
using System;
using System.Web;

namespace DRAREREX.Reporting.AutoPlugin
{
	public class AutoAreaRegistration : PluginRegistration
	{
		internal const string NAME = "Auto";

	    public override string AreaName
	    {
	        get { return NAME;}
	    }

		#region Overrides of PluginRegistration

		protected override Type PluginType
		{
			get
			{
				return typeof(AutoPluginImpl);
			}
		}


		#endregion
	}
}
