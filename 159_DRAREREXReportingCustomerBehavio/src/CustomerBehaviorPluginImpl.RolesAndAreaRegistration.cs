/*
 * Defines the plugin's operator role, whose localized name and description keys are built from the
 * role string, and registers the plugin area under CustomerBehavior with
 * CustomerBehaviorPluginImpl as its plugin type.
 */
using System;
using System.Web.Mvc;
using System.Web.Routing;
using DRAREREX.Reporting.CustomerBehaviorPlugin.Models;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;

namespace DRAREREX.Reporting.CustomerBehaviorPlugin
{
	public class CustomerBehaviorRoles
	{
		/// <summary>
		/// The resource keys are concatenated from the constant, giving
		/// CustomerBehaviorRoles_CustomerBehaviorOperator_DisplayName and _Description, so changing
		/// the value changes the keys looked up in Resources.
		/// </summary>
		[LocalizedDisplayName("CustomerBehaviorRoles_" + CustomerBehaviorOperator + "_DisplayName", ResourceType = typeof(Resources))]
		[LocalizedDescription("CustomerBehaviorRoles_" + CustomerBehaviorOperator + "_Description", ResourceType = typeof(Resources))]
		public const string CustomerBehaviorOperator = "CustomerBehaviorOperator";
	}

	public class CustomerBehaviorAreaRegistration : PluginRegistration
	{
		internal const string NAME = "CustomerBehavior";

		public override string AreaName
		{
			get
			{
				return NAME;
			}
		}

		protected override Type PluginType
		{
			get { return typeof(CustomerBehaviorPluginImpl); }
		}
	}
}
