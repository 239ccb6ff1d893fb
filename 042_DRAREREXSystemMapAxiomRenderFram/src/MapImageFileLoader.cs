/*
 * Opens map image resources as read-only file streams through one shared instance, finding each
 * file among those listed in the "Maps" resource group.
 */
using System;
using System.IO;

using Axiom.Core;
using Axiom.FileSystem;

using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	public class MapImageFileLoader : IMapImageResourceLoader
	{
		private static readonly IMapImageResourceLoader _instance;

		public static IMapImageResourceLoader Instance
		{
			get { return _instance; }
		}

		static MapImageFileLoader()
		{
			_instance = new MapImageFileLoader();
		}

		public Stream OpenResource(IMapImageResource resource)
		{
			Stream stream = null;
			try
			{
				String filenameToSearch = String.Empty;
				foreach (Axiom.FileSystem.FileInfo fileInfo in ResourceGroupManager.Instance.ListResourceFileInfo("Maps"))
				{
					// Matches the full listed name or just its file-name part, and the first match
					// wins.
					if (fileInfo.Filename == resource.SourceFileName || (Path.GetFileName(fileInfo.Filename) == resource.SourceFileName))
					{
						filenameToSearch = fileInfo.Filename;
						break;
					}
				}

				// With no match the path stays empty, and File.Exists returns false for it.
				if (!File.Exists(filenameToSearch))
				{
					Guard.ThrowException<FileNotFoundException>(String.Format("Resource '{0}' not found", resource.SourceFileName));
				}

				stream = new FileStream(filenameToSearch, FileMode.Open, FileAccess.Read);
			}
			catch (Exception e)
			{
				// On any failure the error is registered with Guard and null is returned, so
				// callers must check for null and must dispose any stream they get back.
				Guard.RegisterException(e, String.Format("Can't open resource '{0}'", resource.SourceFileName));
			}

			return stream;
		}
	}
}
