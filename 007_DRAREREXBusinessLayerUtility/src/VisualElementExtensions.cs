/*
 * Gives a display name for a visual element: the DisplayName of its
 * DynamicLocalizedDisplayNameAttribute when present, else the runtime type name without namespace;
 * null gives an empty string.
 */
using System;
using Drarerex.Ngp.BusinessLayer.Configuration.Domain;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;
using System.ComponentModel;

namespace DRAREREX.BusinessLayer.Utility
{
	public static class VisualElementExtensions
	{
		public static string GetLocalizedElementName(this IVisualElement element)
		{
			if (element == null)
			{
				return string.Empty;
			}

			var attributes = TypeDescriptor.GetAttributes(element);
			var attribute = attributes[typeof(DynamicLocalizedDisplayNameAttribute)] as DynamicLocalizedDisplayNameAttribute;
			if (attribute != null)
			{
				return attribute.DisplayName;
			}
			var elementType = element.GetType().ToString();
			// For "A.B.Panel" this yields "Panel"; with no dot, LastIndexOf returns -1 and the
			// whole name is kept.
			return elementType.Substring(elementType.LastIndexOf('.') + 1);
		}
	}
}
