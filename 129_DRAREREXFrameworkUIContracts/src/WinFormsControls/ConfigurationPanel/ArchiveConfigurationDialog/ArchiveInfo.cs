/*
 * Describes an archive with values fixed at construction. Equality compares all four fields, and
 * the hash combines the same four.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog
{
	public class ArchiveInfo : IEquatable<ArchiveInfo>
	{
		public ArchiveInfo(string uid, string displayName, Color color, ulong size)
		{
			Uid = uid;
			DisplayName = displayName;
			Color = color;
			Size = size;
		}

		public string Uid { get; }

		public string DisplayName { get; }

		public Color Color { get; }

		public ulong Size { get; }
			
		public override bool Equals(object obj)
		{
			// Null or an object of another type gives false; otherwise the typed Equals compares
			// uid, name, color and size.
			if (obj == null) return false;
			var other = obj as ArchiveInfo;
			return other != null && Equals(other);
		}

		public bool Equals(ArchiveInfo other)
		{
			return other != null
			       && Uid == other.Uid
			       && DisplayName == other.DisplayName
			       && Color == other.Color
				   && Size == other.Size;
		}

		public override int GetHashCode()
		{
			// The hash uses exactly the fields that Equals compares, so equal instances always
			// hash alike.
			return HashCodeUtility.GetHashForObjects(Uid, DisplayName, Color, Size);
		}
	}
}
