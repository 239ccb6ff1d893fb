/*
 * Checks a property descriptor for resource-based display name, description and category
 * attributes, and logs a debug message for each one that is missing or whose text looks
 * unlocalized. Validate filters out hidden and dynamic descriptors, then runs the three checks in
 * turn. Each check finds its attribute through getAttribute, tests the text with isTextLocalized
 * and reports through output. output keeps a static list, so each distinct message is logged only
 * once per process.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Drarerex.Localization.PropertyGrid;
using garvito.ngp.Common;
using garvito.ngp.Common.Logging;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization
{
	internal class LocalizationValidator
	{
		public static void Validate(PropertyDescriptor propertyDesc)
		{
			GuardBl.ArgumentNotNull(propertyDesc, "propertyDesc");

			// Descriptors marked Browsable(false), such as the Sources and Replications
			// collections of the units below, are not checked.
			if (!propertyDesc.Attributes.Contains(BrowsableAttribute.Yes))
				return;

			// This matches a substring of the runtime type name, so any descriptor class whose
			// name contains this text is skipped.
			if (propertyDesc.GetType().Name.Contains("DynamicPropertyDescriptor"))
				return;

			validateLocalizedDisplayNameAttribute(propertyDesc);
			validateLocalizedDescriptionAttribute(propertyDesc);
			validateLocalizedCategoryAttribute(propertyDesc);
		}

		#region Private methods

		private static void validateLocalizedDisplayNameAttribute(PropertyDescriptor propertyDesc)
		{
			ResourceDisplayNameAttribute attr = getAttribute<ResourceDisplayNameAttribute>(propertyDesc);
			if (attr == null)
			{
				output(string.Format("[Localization error] Property  \"{0}.{1}\" doesn't have localizable display name.", propertyDesc.ComponentType, propertyDesc.Name));
				return;
			}

			if (!isTextLocalized(attr.DisplayName))
				output(string.Format("[Localization error] Property \"{0}.{1}\" doesn't have resource for localizable display name \"{2}\".", propertyDesc.ComponentType, propertyDesc.Name, attr.DisplayName));
		}

		private static void validateLocalizedDescriptionAttribute(PropertyDescriptor propertyDesc)
		{
			ResourceDescriptionAttribute attr = getAttribute<ResourceDescriptionAttribute>(propertyDesc);
			if (attr == null)
			{
				output(string.Format("[Localization error] Property  \"{0}.{1}\" doesn't have localizable description.", propertyDesc.ComponentType, propertyDesc.Name));
				return;
			}

			if (!isTextLocalized(attr.Description))
				output(string.Format("[Localization error] Property  \"{0}.{1}\" doesn't have resource for localizable description \"{2}\".", propertyDesc.ComponentType, propertyDesc.Name, attr.Description));
		}

		private static void validateLocalizedCategoryAttribute(PropertyDescriptor propertyDesc)
		{
			ResourceCategoryAttribute attr = getAttribute<ResourceCategoryAttribute>(propertyDesc);
			if (attr == null)
			{
				output(string.Format("[Localization error] Property  \"{0}.{1}\" doesn't have localizable category.", propertyDesc.ComponentType, propertyDesc.Name));
				return;
			}

			if (!isTextLocalized(attr.Category))
				output(string.Format("[Localization error] Property  \"{0}.{1}\" doesn't have resource for localizable category \"{2}\".", propertyDesc.ComponentType, propertyDesc.Name, attr.Category));
		}

		/// <summary>
		/// Null or empty text fails, and so does text that both starts with '&lt;' and ends with
		/// '&gt;'. For example, "&lt;Key&gt;" fails, while "&lt;Key" or "Key&gt;" passes.
		/// </summary>
		private static bool isTextLocalized(string localizedText)
		{
			return !string.IsNullOrEmpty(localizedText) && (!localizedText.StartsWith("<") || !localizedText.EndsWith(">"));
		}

		private static void output(string message)
		{
			// The lock guards the shared static list. The Contains check means that validating the
			// same property again logs nothing new, and nothing here ever clears the list.
			lock (_messages)
			{
				if (!_messages.Contains(message))
				{
					_messages.Add(message);
					Log.Debug(message);
				}
			}
		}

		/// <summary>
		/// Returns the first attribute assignable to T, so a subclass such as
		/// LocalizedDisplayNameAttribute satisfies a ResourceDisplayNameAttribute lookup.
		/// </summary>
		private static T getAttribute<T>(PropertyDescriptor propertyDesc) where T : Attribute
		{
			foreach (Attribute attr in propertyDesc.Attributes)
			{
				if (attr is T)
					return attr as T;
			}

			return null;
		}

		private static List<string> _messages = new List<string>();

		#endregion Private methods
	}
}
