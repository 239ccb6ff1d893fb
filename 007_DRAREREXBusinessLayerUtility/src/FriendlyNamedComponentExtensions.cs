using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.BusinessLayer.Utility
{
	/// <summary>
	/// The names of a component of the older business layer as the configuration shows them.
	/// </summary>
	public static class FriendlyNamedComponentExtensions
	{
		/// <summary>
		/// The name the naming service gives the component; its own display name where there is no naming service.
		/// </summary>
		public static string GetDisplayName(this IFriendlyNamedComponent component)
		{
			var namingService = ServiceLocator.GetInstanceOrDefault<IObjectNamingService>();
			return namingService != null ? namingService.GetDisplayName(component) : component.DisplayName;
		}

		/// <summary>
		/// The component's display name, or its name while it has none.
		/// </summary>
		public static string DisplayNameOrDefault(this IFriendlyNamedComponent component)
		{
			return string.IsNullOrEmpty(component.DisplayName) ? component.Name : component.DisplayName;
		}

		/// <summary>
		/// The component's display id; an empty one for no component.
		/// </summary>
		public static DisplayId GetDisplayIdSafely(this IFriendlyNamedComponent component)
		{
			return component == null ? string.Empty : component.DisplayId;
		}
	}
}
