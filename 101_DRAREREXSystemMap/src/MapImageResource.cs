/*
 * Describes a map background image by name, source file, format type and pixel size. It opens the
 * image stream from the resource manager for the built-in default map, and through an assigned
 * loader for all others. A shared instance, built on first use, represents the default map. A
 * serialized resource whose name matches it is restored as the default, with its size taken from
 * that instance. The loader is not serialized, so a restored non-default resource needs a Loader
 * before Open is called.
 */
using System;
using System.IO;
using System.Drawing;
using System.Runtime.Serialization;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.System.Map
{
	[Serializable]
	public class MapImageResource : SerializableObject, IMapImageResource
	{
		private const string ENTRY_NAME = "name";
		private const string ENTRY_TYPE = "type";
		private const string ENTRY_SOURCE_FILE_NAME = "filename";
		private const string ENTRY_SIZE = "size";

		public const string DEFAULT_MAP_RESOURCE_NAME = "DefaultMap";

		/// <summary>
		/// Built on the first access of Default and then reused.
		/// </summary>
		private static MapImageResource _default;

		private string _type;

		

		public string Name { get; protected set; }

		public string Type
		{
			get
			{
				
				// Derives the type lazily from the file extension, so "floor.png" gives "png";
				// GetExtension throws when the file name has no extension.
				if (string.IsNullOrEmpty(_type) && !string.IsNullOrEmpty(SourceFileName))
				{
					_type = GetExtension(SourceFileName);
				}

				return _type;
			}

			set { _type = value; }
		}

		public string SourceFileName { get; set; }

		public Size Size { get; set; }

		public int Width
		{
			get { return Size.Width; }
		}

		public int Height
		{
			get { return Size.Height; }
		}

		public static IMapImageResource Default
		{
			get
			{
				if (_default == null)
				{
					// The size comes from the resource manager. The instance has no source file or
					// loader, because Open reads default maps from the resource manager.
					var size = DependencyInjector.ServiceLocator.GetInstance<IResourceManager>().GetResourceSize(DEFAULT_MAP_RESOURCE_NAME);
					_default = new MapImageResource(DEFAULT_MAP_RESOURCE_NAME, null, size.Width, size.Height, null)
					 	{
					 		IsDefault = true
					 	};
				}

				return _default;
			}
		}

		public bool IsDefault { get; private set; }

		public IMapImageResourceLoader Loader { get; set; }

		public MapImageResource(string name, string sourceFileName, int width, int height, IMapImageResourceLoader loader)
			: this(name, sourceFileName, null, width, height, loader) { }

		public MapImageResource(string name, string sourceFileName, string type, int width, int height, IMapImageResourceLoader loader)
		{
			Name = name;
			SourceFileName = sourceFileName;
			Type = type;
			Size = new Size(width, height);

			Loader = loader;
		}

		protected MapImageResource(SerializationInfo info, StreamingContext context)
		{
			if (info == null) return;

			Name = info.TryGetValue<string>(ENTRY_NAME);

			// For the default map only the name is read; other stored entries are ignored and the
			// size is taken from Default.
			if (Name == DEFAULT_MAP_RESOURCE_NAME)
			{
				IsDefault = true;
				Size = Default.Size;
				return;
			}

			SourceFileName = info.TryGetValue<string>(ENTRY_SOURCE_FILE_NAME);
			Type = info.TryGetValue<string>(ENTRY_TYPE);
			Size = info.TryGetValue<Size>(ENTRY_SIZE);
		}

		public Stream Open()
		{
			if (IsDefault)
			{
				Stream stream = DependencyInjector.ServiceLocator.GetInstance<IResourceManager>().GetResourceStream(Name, @"");
				
				if (stream != null)
				{
					// Rewound to the start so that the caller reads the whole image.
					stream.Position = 0;
				}
				
				return stream;
			}

			// Non-default resources need a loader, and after deserialization Loader is null until
			// it is set.
			if (Loader == null) throw new InvalidOperationException("Cannon open map image resource. No loader is assigned.");

			return Loader.OpenResource(this);


		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);

			info.AddValue(ENTRY_NAME, Name);
			info.AddValue(ENTRY_SOURCE_FILE_NAME, SourceFileName);
			// Writes through the Type property, so an empty type is derived from SourceFileName at
			// this point too.
			info.AddValue(ENTRY_TYPE, Type);
			info.AddValue(ENTRY_SIZE, Size, typeof(Size));
		}

		public static string GetExtension(string fileName)
		{
			
			FileInfo fileInfo = new FileInfo(fileName);
			string extension = fileInfo.Extension;

			// FileInfo.Extension includes the dot, so "plan.JPG" yields ".JPG" and Substring(1)
			// returns "JPG"; an empty extension is reported through Guard instead.
			if (string.IsNullOrEmpty(extension))
			{
				Guard.ThrowException<Exception>(@"Unable to load map image resource '" + fileName + @"' - invalid extension.");
			}

			return extension.Substring(1);

		}


		public override bool Equals(object obj)
		{
			if (obj == null || !(obj is IMapImageResource))
			{
				return false;
			}

			var other = obj as IMapImageResource;

			// Accepts any IMapImageResource; IsDefault and Loader take no part in equality or in
			// the hash.
			return
				other.Name == Name &&
				other.SourceFileName == SourceFileName &&
				other.Type == Type &&
				other.Size == Size;
		}

		public override int GetHashCode()
		{
			return
				HashCodeUtility.Hash(
					HashCodeUtility.Hash(
						HashCodeUtility.Hash(
							HashCodeUtility.Hash(HashCodeUtility.SEED, Name),
							SourceFileName),
						Type),
					Size);
		}
	}
}
