/*
 * Builds a new HelpText describing a UIA object: its type always, plus its GUID and provider type
 * when the object implements those interfaces and has a provider.
 */
using DRAREREX.Framework.Utility.CustomUIA;


namespace DRAREREX.Framework.Utility.CustomUIA
{
	public static class BaseHelpText
	{
		public static HelpText Fabric(IUIAHelpTextSupport obj)
		{
			HelpText empty = BaseHelpText.empty;

			empty.AddValue("UIA_Object_Type", UIAHelpers.GetTypeOf(obj));

			if (obj is IUIAObjectGuidSupport ogis)
				empty.AddValue("UIA_Object_Guid", ogis.ObjectGuid.ToString());

			if (obj is IUIAProviderSupport psi)
				if (psi.UIAProvider != null)
					empty.AddValue("UIA_Provider_Type", psi.UIAProvider.ProviderType);

			return empty;
		}

		/// <summary>
		/// Each read creates a new HelpText, so results of separate Fabric calls never share state.
		/// </summary>
		private static HelpText empty
		{
			get
			{
				return new HelpText();
			}
		}
	}
}
