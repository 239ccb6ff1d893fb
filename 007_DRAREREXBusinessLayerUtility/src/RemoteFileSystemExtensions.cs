using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using garvito.ngp.BusinessLayer;
using garvito.ngp.Common;

namespace DRAREREX.BusinessLayer.Utility
{
	public static class RemoteFileSystemExtensions
	{
		public static string GetName(this RemoteFileSystemObject fileSystemObject)
		{
			try
			{
				// Shared objects and the root "/" show their full Path, and other objects show
				// Name. On a non-network failure this returns an empty string.
				return fileSystemObject.IsShared() || fileSystemObject.Path == "/"
					? fileSystemObject.Path : fileSystemObject.Name;
			}
			catch (Exception exception)
			{
				Log.Error(exception, "[RemoteFileSystemExtensions]: Swallow Exception from garvito.ngp.BusinessLayer.RemoteFileSystemObject.Name property. Empty value will be used.");
				checkNetworkConnectionProblem(exception);
			}
			return string.Empty;
		}

		/// <summary>
		/// Determines how the specified object is shared.
		/// </summary>
		/// <param name="file"></param>
		/// <returns>True if the file is shared through SMB, otherwise false.</returns>
		public static bool IsShared(this RemoteFileSystemObject file)
		{
			return file is WNetObject;
		}

		/// <summary>
		/// Remote file system object availability for performing file operations.
		/// </summary>
		/// <param name="fileSystemObject"></param>
		/// <returns>True if selected object can be used to perform file operation(s), false otherwise.</returns>
		public static bool IsAlive(this RemoteFileSystemObject fileSystemObject)
		{
			try
			{
				// Null, or the None permission, means the object is not alive. This read is also
				// the first remote call in most helpers here.
				return fileSystemObject != null && fileSystemObject.Permissions != FSPermissions.None;
			}
			catch (Exception exception)
			{
				Log.Error(exception, "[RemoteFileSystemExtensions]: Swallow Exception in IsAlive method, false will be returned.");
				checkNetworkConnectionProblem(exception);
			}
			return false;
		}

		public static RemoteFolder GetParent(this RemoteFileSystemObject fileSystemObject)
		{
			try
			{
				// An empty Path returns null without touching Parent. Path "/" still reads Parent.
				if (fileSystemObject == null || fileSystemObject.Path == string.Empty)
				{
					return null;
				}
				return fileSystemObject.Parent;
			}
			catch (Exception exception)
			{
				Log.Error(exception, "[RemoteFileSystemExtensions]: Swallow Exception from garvito.ngp.BusinessLayer.RemoteFileSystemObject.Parent property.");
				checkNetworkConnectionProblem(exception);
			}
			return null;
		}

		public static bool IsCdRomDrive(this RemoteFileSystemObject fileSystemObject)
		{
			try
			{
				// Only files can be checked; a folder or null returns false.
				var file = fileSystemObject as RemoteFile;
				if (file != null)
				{
					return IsCdRomDrive(file);
				}
			}
			catch (Exception exception)
			{
				Guard.RegisterException(exception, "[RemoteFileSystemExtensions]: Can't check that drive is CDRom or not");
				checkNetworkConnectionProblem(exception);
			}
			return false;
		}

		/// <summary>
		/// Determines if the file is located in shared CD-ROM drive.
		/// </summary>
		/// <param name="file"></param>
		/// <returns>True if the file is located in shared CDROM drive, false otherwise.</returns>
		public static bool IsCdRomDrive(this RemoteFile file)
		{
			// Rule: a writable object is never treated as a CD-ROM. A read-only object whose Size
			// read is denied, fails or returns 0 is treated as one.
			if (IsWritable(file.GetPermissions()))
			{
				return false;
			}

			try
			{
				return file.Size == 0;
			}
			catch (UnauthorizedAccessException)
			{
				return true;
			}
			catch (Exception exception)
			{
				Log.Error(exception, "[RemoteFileSystemExtensions]: Swallow Exception from garvito.ngp.BusinessLayer.RemoteFile.Size property.");
				checkNetworkConnectionProblem(exception);
			}
			// Reached only after a non-network failure reading Size, which is treated the same as
			// a CD-ROM.
			return true;
		}

		public static FSPermissions GetPermissions(this RemoteFileSystemObject fileSystemObject)
		{
			// Stays None if the read fails, so a failed read looks the same as having no access.
			FSPermissions result = FSPermissions.None;
			try
			{
				result = fileSystemObject.Permissions;
			}
			catch (Exception exception)
			{
				Log.Error(exception, "[RemoteFileSystemExtensions]: Swallow Exception from garvito.ngp.BusinessLayer.RemoteFileSystemObject while getting Permissions.");
				checkNetworkConnectionProblem(exception);
			}
			return result;
		}

		public static long GetSize(this RemoteFile file, bool checkIsAlive)
		{
			long result = 0;
			try
			{
				// Passing false skips the extra permission round trip. Both a dead file and a
				// failed read give 0.
				if (!checkIsAlive || file.IsAlive())
				{
					result = file.Size;
				}
			}
			catch (Exception exception)
			{
				Log.Error(exception, "[RemoteFileSystemExtensions]: Swallow Exception from garvito.ngp.BusinessLayer.RemoteFile.Size property.");
				checkNetworkConnectionProblem(exception);
			}
			return result;
		}

		public static long GetSize(this RemoteFile file)
		{
			return file.GetSize(true);
		}

		/// <summary>
		/// Sets file size.
		/// </summary>
		/// <param name="file"></param>
		/// <param name="size">Zero can be specified.</param>
		/// <remarks>
		/// Should be used with 
		/// <code>
		/// IsAlive()
		/// </code> 
		/// checking.
		/// </remarks>
		public static void SetSize(this RemoteFile file, long size)
		{
			try
			{
				file.Size = size;
			}
			catch (Exception exception)
			{
				Log.Error(exception, "[RemoteFileSystemExtensions]: Swallow Exception from garvito.ngp.BusinessLayer.RemoteFile.Size property.");
				checkNetworkConnectionProblem(exception);
			}
		}

		public static long GetSizeInKilobytes(this RemoteFile file)
		{
			return file.GetSizeInKilobytes(true);
		}

		public static long GetSizeInKilobytes(this RemoteFile file, bool checkIsAlive)
		{
			// Integer division truncates, so 1023 bytes gives 0 KB and 2047 bytes gives 1 KB.
			return file.GetSize(checkIsAlive) / 1024; // ConstantManager::KB_IN_BYTES
		}

		public static long GetFreeSpace(this RemoteFolder folder)
		{
			long result = 0;
			try
			{
				if (folder.IsAlive())
				{
					result = folder.FreeSpace;
				}
			}
			catch (Exception exception)
			{
				Log.Error(exception, "[RemoteFileSystemExtensions]: Swallow Exception from garvito.ngp.BusinessLayer.RemoteFolder.FreeSpace property.");
				checkNetworkConnectionProblem(exception);
			}
			return result;
		}

		/// <summary>
		/// Gets the amount, in bytes, of disk space being used.
		/// </summary>
		/// <param name="folder"></param>
		/// <returns>The size, in bytes, of the filesystem.</returns>
		/// <example>
		/// Use 
		/// <code>
		/// Format.SizeStringFromBytes
		/// </code> 
		/// method to print nice 
		/// string with measurement units.
		/// </example>
		public static long GetTotalSpace(this RemoteFolder folder)
		{
			long result = 0;
			try
			{
				if (folder.IsAlive())
				{
					result = folder.TotalSpace;
				}
			}
			catch (Exception exception)
			{
				Log.Error(exception, "[RemoteFileSystemExtensions]: Swallow Exception from garvito.ngp.BusinessLayer.RemoteFolder.TotalSpace property.");
				checkNetworkConnectionProblem(exception);
			}
			return result;
		}

		public static long GetUsedSpace(this RemoteFolder folder)
		{
			// Both sides return 0 when the folder is not alive or a read fails. For example, if
			// total is 0 because of a failed read and free is 500, the result is -500, which is
			// clamped to 0 below.
			var usedSpace = folder.GetTotalSpace() - folder.GetFreeSpace();
			if (usedSpace < 0)
			{
				Guard.LogAndFail("[RemoteFileSystemExtensions]: Negative UsedSpace detected. Zero value will be used.");
				usedSpace = 0;
			}
			return usedSpace;
		}

		public static RemoteFolder GetFolderBy(this RemoteFolder folder, string folderName)
		{
			// A null or empty name, or a folder that is not alive, returns null without any remote
			// call.
			if (string.IsNullOrEmpty(folderName) || !folder.IsAlive())
			{
				return null;
			}

			try
			{
				return folder.GetFolder(folderName);
			}
			catch (Exception exception)
			{
				Log.Error(exception, "[RemoteFileSystemExtensions]: Swallow Exception from garvito.ngp.BusinessLayer.RemoteFolder.GetFolder() method.");
				checkNetworkConnectionProblem(exception);
			}
			return null;
		}

		public static RemoteFile GetFileBy(this RemoteFolder folder, string fileName)
		{
			if (string.IsNullOrEmpty(fileName) || !folder.IsAlive())
			{
				return null;
			}

			try
			{
				return folder.GetFile(fileName);
			}
			catch (ArgumentException)
			{
				Log.Info("[RemoteFileSystemExtensions]: ArgumentException from garvito.ngp.BusinessLayer.RemoteFolder.GetFile() method.");
			}
			catch (Exception exception)
			{
				Log.Error(exception, "[RemoteFileSystemExtensions]: Swallow Exception from garvito.ngp.BusinessLayer.RemoteFolder.GetFile() method.");
				checkNetworkConnectionProblem(exception);
			}
			return null;
		}

		/// <summary>
		/// Gets wrapper over files of specified <paramref name="folder"/>.
		/// The retrieved collection remains unchanged until <paramref name="update"/> parameter
		/// is set to true; this is <b>recommended behavior</b>, to avoid
		/// <i>Remote Connection Problems</i>.
		/// </summary>
		/// <param name="folder">Specified contained folder.</param>
		/// <param name="update">When <c>true</c>, <paramref name="folder"/>'s data buffer will be refreshed. Default value is <c>false</c>.</param>
		/// <param name="filter">Optional predicate the returned files must match.</param>
		/// <returns></returns>
		public static IEnumerable<RemoteFile> GetFiles(this RemoteFolder folder, bool update = false, Func<RemoteFile, bool> filter = null)
		{
			return getFSCollection(folder, f => f.Files, update, filter);
		}

		/// <summary>
		/// Gets wrapper over subfolders of specified <paramref name="folder"/>.
		/// The retrieved collection remains unchanged until <paramref name="update"/> parameter
		/// is set to true; this is <b>recommended behavior</b>, to avoid
		/// <i>Remote Connection Problems</i>.
		/// </summary>
		/// <param name="folder">Specified contained folder.</param>
		/// <param name="update">When <c>true</c>, <paramref name="folder"/>'s data buffer will be refreshed. Default value is <c>false</c>.</param>
		/// <param name="filter">Optional predicate the returned folders must match.</param>
		/// <returns>Collection of available folders.</returns>
		public static IEnumerable<RemoteFolder> GetFolders(this RemoteFolder folder, bool update = false, Func<RemoteFolder, bool> filter = null)
		{
			return getFSCollection(folder, f => f.Folders, update, filter);
		}

		private static IEnumerable<TObject> getFSCollection<TObject>(RemoteFolder folder, Func<RemoteFolder, RemoteFileSystemObjectCollection<TObject>> collectionGetter, bool update, Func<TObject, bool> filter) where TObject : RemoteFileSystemObject
		{
			if (update)
			{
				// The refresh runs before the alive check here, but updateFSCollection performs
				// its own alive check.
				updateFSCollection(folder, collectionGetter);
			}

			try
			{
				if (folder.IsAlive())
				{
					var collection = collectionGetter.Invoke(folder);
					// The iterator wraps the folder's buffered collection, so the results reflect
					// the state as of the last Update.
					return collection.CreateBufferedIterator(filter);
				}
			}
			catch (Exception exception)
			{
				Log.Error(exception, "[RemoteFileSystemExtensions]: Swallow Exception in getFSCollection method.");
				checkNetworkConnectionProblem(exception);
			}
			// Legacy 12.2: NodeData::AddChildrenXXX() method crashed, if new RemoteFolder container isn't provided
			return new List<TObject>(0);
		}

		// The direct access permissions are needed extremely often during the navigation in the SelectItemWindow and don't change over time
		// Therefore the cache is essential to achieve fast navigation
		private static readonly ConcurrentDictionary<string, FSPermissions> _directAccessPermissionCache = new ConcurrentDictionary<string, FSPermissions>();

		/// <summary>
		/// Gets a value that determines direct permissions to work with selected folder.
		/// </summary>
		/// <remarks>This value can be stored at Drarerex.CacheService. DirectAccessPermissions
		/// can differ from resulting permissions, when Amigo access restrictions are applied
		/// to the folder. For <see cref="RemoteFile"/>s, use <see cref="RemoteFileSystemObject.Permissions"/>.</remarks>
		public static FSPermissions GetDirectAccessPermissions(this RemoteFolder folder)
		{
			// The whole lookup runs under a lock, so remote permission queries are serialized
			// across threads, even though the dictionary is concurrent.
			lock (_directAccessPermissionCache)
			{
				try
				{
					if (!folder.IsAlive())
					{
						return FSPermissions.None;
					}

					// The cast to the base type reads Path from RemoteFileSystemObject. Path is
					// used as the cache key.
					var folderPath = ((RemoteFileSystemObject)folder).Path;
					FSPermissions permissions = FSPermissions.None;

					// The cache key is the folder's Path and never expires, so later permission
					// changes on the same path are not picked up. An empty path skips the cache
					// and returns None.
					if (!string.IsNullOrEmpty(folderPath) && !_directAccessPermissionCache.TryGetValue(folderPath, out permissions))
					{
						// Problem for Amigo.Net.API.Proxy: This property can be computed for any folder
						// that exists in the toplevel cache (even not related to visible UI tree).
						permissions = folder.DirectAccessPermissions;
						_directAccessPermissionCache.TryAdd(folderPath, permissions);
					}

					return permissions;
				}
				catch (Exception exception)
				{
					Log.Error(exception, "[RemoteFileSystemExtensions]: Swallow Exception from garvito.ngp.BusinessLayer.RemoteFolder while getting DirectAccessPermissions.");
					checkNetworkConnectionProblem(exception);
					return FSPermissions.None;
				}
			}
		}

		/// <summary>
		/// Checks that folder is the location on which the operational system is installed.
		/// </summary>
		/// <remarks>This method doesn't actually check a system file system drive, it check folder name on windows directory symbol only.</remarks>
		public static bool IsSystemDisk(this RemoteFolder folder)
		{
			try
			{
				if (!folder.IsAlive())
				{
					Guard.LogAndFail("[RemoteFileSystemExtensions]: The specified folder is null or unavailable.");
					return false;
				}

				// The cast to the base type reads Name from RemoteFileSystemObject, as opposed to
				// anything RemoteFolder may declare.
				var folderName = ((RemoteFileSystemObject)folder).Name;
				string systemDiskName = getDiskName(Environment.SystemDirectory); // ConstantManager::WINDIR
				// Compares the folder's Name with the local machine's system drive letter, not a
				// drive on the server. A case-insensitive match is required, so "c:" equals "C:".
				return string.Equals(folderName, systemDiskName, StringComparison.InvariantCultureIgnoreCase);
			}
			catch (Exception exception)
			{
				Log.Error(exception, "[RemoteFileSystemExtensions]: Swallow Exception from garvito.ngp.BusinessLayer.RemoteFolder while getting IsSystemDisk status.");
				checkNetworkConnectionProblem(exception);
				return false;
			}
		}

		public static void UpdateChildFolders(this RemoteFolder folder)
		{
			updateFSCollection(folder, f => f.Folders);
		}

		public static void UpdateChildFiles(this RemoteFolder folder)
		{
			updateFSCollection(folder, f => f.Files);
		}

		private static void updateFSCollection<TObject>(RemoteFolder folder, Func<RemoteFolder, RemoteFileSystemObjectCollection<TObject>> collectionGetter) where TObject : RemoteFileSystemObject
		{
			try
			{
				if (folder.IsAlive())
				{
					var collection = collectionGetter.Invoke(folder);
					collection.Update();
				}
			}
			catch (Exception exception)
			{
				Log.Error(exception, "[RemoteFileSystemExtensions]: Swallow Exception in updateFSCollection method, the folder may have not been updated.");
				checkNetworkConnectionProblem(exception);
			}
		}

		public static bool IsReadable(this FSPermissions permissions)
		{
			// Exact matches only; any other FSPermissions value counts as not readable.
			return permissions == FSPermissions.ReadWrite || permissions == FSPermissions.ReadOnly;
		}

		public static bool IsWritable(this FSPermissions permissions)
		{
			// Exact matches only; any other FSPermissions value counts as not writable.
			return permissions == FSPermissions.ReadWrite || permissions == FSPermissions.WriteOnly;
		}

		private static string getDiskName(string pathWithDiskName)
		{
			// Accepts only paths longer than two characters with ':' at index 1. For example,
			// "C:\Windows\system32" gives "C:", while a bare "C:" falls through to the empty
			// result.
			if (pathWithDiskName.Length > 2 && pathWithDiskName[1] == ':')
			{
				return pathWithDiskName.Substring(0, 2);
			}

			Guard.LogAndFailWithTimeout("[RemoteFileSystemExtensions]: getDiskName accept file path without disk name on incorrect string...");
			return string.Empty;
		}

		/// <summary>
		/// Rethrows a lost-connection error, whether it arrives directly or as the inner exception,
		/// so that callers see it; every other exception was already logged and is swallowed by the
		/// catch that called this.
		/// </summary>
		private static void checkNetworkConnectionProblem(Exception exception)
		{
			if (exception is NetworkConnectionException)
			{
				// Rethrowing the caught instance with "throw exception" resets its stack trace to
				// this method.
				throw exception;
			}
			if (exception.InnerException is NetworkConnectionException)
			{
				throw exception.InnerException;
			}
		}
	}
}
