/*
 * Tags a single property with a RemoteFolder value, set once by the constructor. A property can
 * carry at most one such tag.
 */
using System;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Configuration.Controllers
{
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	public class FileSystemAttribute : Attribute
	{
		public FileSystemAttribute(RemoteFolder fileSystem)
		{
			FileSystem = fileSystem;
		}

		public RemoteFolder FileSystem { get; private set; }
	} // class FileSystemAttribute
} // namespace DRAREREX.System.Configuration.Controllers
