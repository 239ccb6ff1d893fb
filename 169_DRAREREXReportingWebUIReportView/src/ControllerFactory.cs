namespace DRAREREX.Reporting.WebUI.ReportViewer
{
	using System;
	using System.ComponentModel;
	using System.Linq;
	using System.Web;
	using System.Web.Caching;
	using System.Web.Mvc;
	using System.Web.Routing;

	using DRAREREX.Reporting.WebUI.ReportViewerResources;
	using Unity;
	using DRAREREX.Intellect.DataTypes;
	using DRAREREX.Reporting.Plugin;
	using DRAREREX.Reporting.Plugin.Licensing;

	/// <summary>
	/// Implements factory for controllers
	/// </summary>
	public class ControllerFactory : DefaultControllerFactory
	{
		#region Fields

		/// <summary>
		/// Unity container
		/// </summary>
		private readonly IUnityContainer _unityContainer;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the ControllerFactory class
		/// </summary>
		/// <param name="unityContainer">Unity container</param>
		public ControllerFactory(IUnityContainer unityContainer)
		{
			_unityContainer = Guard.ArgumentNotNull(unityContainer, "unityContainer");
		}

		#endregion

		#region Methods

		#region Protected methods

		/// <summary>
		/// Returns the controller instance for specified controller type
		/// </summary>
		/// <param name="requestContext">Current request context</param>
		/// <param name="controllerType">Current controller type</param>
		/// <returns>Controller instance</returns>
		protected override IController GetControllerInstance(RequestContext requestContext, Type controllerType)
		{
			if (controllerType == null)
			{
				return base.GetControllerInstance(requestContext, controllerType);
			}

			var pluginProvider = _unityContainer.Resolve<IPluginProvider>();
			var plugin =
				pluginProvider.Plugins.Where(p => p.GetType().Assembly == controllerType.Assembly).SingleOrDefault();

			if (plugin != null)
			{
				// Check license for current plugin
				if ((string) HttpContext.Current.Cache[plugin.Name + "_valid"] != Boolean.TrueString)
				{
					var validator = _unityContainer.Resolve<LicenseValidator>();
					bool isAllowed = validator.IsAllowed(plugin.GetType());
					HttpContext.Current.Cache.Insert(plugin.Name + "_valid", isAllowed.ToString(), null,
					                                 Cache.NoAbsoluteExpiration, new TimeSpan(0, 1, 0));
					if (!isAllowed)
					{
						throw new LicenseException(plugin.GetType(), this, Resources.InvalidLicense);
					}
				}
			}

			if (typeof (IController).IsAssignableFrom(controllerType))
			{
				return (IController) _unityContainer.Resolve(controllerType);
			}

			return base.GetControllerInstance(requestContext, controllerType);
		}

		#endregion

		#endregion
	}
}
