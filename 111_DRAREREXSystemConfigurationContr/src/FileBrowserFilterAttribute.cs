/*
 * Marks a property with a file-dialog filter: a description and a filter expression, both fixed by
 * the constructor. A property can carry at most one.
 */
using System;

namespace DRAREREX.System.Configuration.Controllers
{
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	public class FileBrowserFilterAttribute : Attribute
	{
		public FileBrowserFilterAttribute(String filterDescription, String filterExpression)
		{
			FilterDescription = filterDescription;
			FilterExpression = filterExpression;
		}

		public String FilterExpression { get; private set; }
		public String FilterDescription { get; private set; }
	} // class FileBrowserFilterAttribute
} // namespace DRAREREX.System.Configuration.Controllers
