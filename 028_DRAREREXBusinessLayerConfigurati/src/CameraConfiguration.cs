/*
 * Holds one camera's shared configuration: its name, a set of queries, and privacy-mask and
 * overlay-text settings, serialized through the SerializableObject base under its own version
 * entry. When reading, the stored version decides whether the query list is read, and default
 * settings built from the camera name are passed in for the two settings entries. When writing,
 * any null member is left out. Equality and hashing cover the name and the two settings objects
 * but not Queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using DRAREREX.BusinessLayer.Configuration.SerializableObjects;
using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Utility;
using JetBrains.Annotations;

namespace DRAREREX.BusinessLayer.Configuration
{
	[Serializable]
	public class CameraConfiguration : SerializableObject
	{
		private const int SERIALIZATION_VERSION = 3;
		private const string ENTRY_VERSION = "KeyToCameraConfigMap.version";
		private const string ENTRY_CAMERA_NAME = "key";
		private const string ENTRY_QUERY_LIST_NAME = "query_list_name";
		private const string ENTRY_PRIVACY_MASK = "privacyMask";
		private const string ENTRY_OVERLAY_TEXT = "overlayText";

		public CameraConfiguration([NotNull] string key)
		{
			CameraName = key;
		}

		#region SerializabeObject
		
		protected CameraConfiguration ([NotNull] SerializationInfo info, StreamingContext context)
			: base(info, context, VersionCheck.ThrowMismatch)
		{
			CameraName = info.GetString(ENTRY_CAMERA_NAME);
			// Query lists are read only when the version held by the base is above 1; for older
			// data Queries stays null, and GetObjectData then leaves it out on the next write.
			if (Version > 1)
			{
				Queries = info.TryGetValue<IQuery[]>(ENTRY_QUERY_LIST_NAME, Array.Empty<IQuery>());
			}
			// CameraName is read first because the default settings passed here are built from it.
			PrivacyMaskSettings = info.TryGetValue<PrivacyMaskSettings>(ENTRY_PRIVACY_MASK, new PrivacyMaskSettings(CameraName));
			OverlayTextSettings = info.TryGetValue<OverlayTextSettings>(ENTRY_OVERLAY_TEXT, new OverlayTextSettings(CameraName));
		}

		protected override string GetVersionEntry()
		{
			return ENTRY_VERSION;
		}

		protected override int GetSerializationVersion()
		{
			return SERIALIZATION_VERSION;
		}

		
		public string CameraName { get; set; }

		public IPrivacyMaskSettings PrivacyMaskSettings { get; set; }

		public IOverlayTextSettings OverlayTextSettings { get; set; }

		public IEnumerable<IQuery> Queries { get; set; }
		
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue(ENTRY_CAMERA_NAME, CameraName);
			// Null members are skipped rather than written; on reading, the deserializing
			// constructor passes defaults for those entries.
			if (Queries != null)
			{
				info.AddValue(ENTRY_QUERY_LIST_NAME, Queries.ToArray());
			}
			if (PrivacyMaskSettings != null)
				info.AddValue(ENTRY_PRIVACY_MASK, PrivacyMaskSettings);
			if (OverlayTextSettings != null)
				info.AddValue(ENTRY_OVERLAY_TEXT, OverlayTextSettings);
		}

		#endregion

		#region .ctor, Equals, GetHashCode, ToString

		public override bool Equals(object obj)
		{
			var that = obj as CameraConfiguration;
			if (that == null)
				return false;

			bool nameEquals = that.CameraName == CameraName;
			// Two settings values match when both are null or when either side's Equals accepts
			// the other. If this side is null and the other is set, only the third test can
			// succeed, through the other object's Equals(null).
			bool privacyMaskSettingsEquals = 
				PrivacyMaskSettings == null && that.PrivacyMaskSettings == null ||
				PrivacyMaskSettings != null && PrivacyMaskSettings.Equals(that.PrivacyMaskSettings) ||
				that.PrivacyMaskSettings != null && that.PrivacyMaskSettings.Equals(PrivacyMaskSettings);
			bool overlayTextSettingsEquals =
				OverlayTextSettings == null && that.OverlayTextSettings == null ||
				OverlayTextSettings != null && OverlayTextSettings.Equals(that.OverlayTextSettings) ||
				that.OverlayTextSettings != null && that.OverlayTextSettings.Equals(OverlayTextSettings);

			return nameEquals && privacyMaskSettingsEquals && overlayTextSettingsEquals;
		}

		public override string ToString()
		{
			return string.Format(
				"CameraName - '{0}' PrivacyMaskSettings - '{1}', OverlayTextSettings - '{2}'",
				CameraName, PrivacyMaskSettings, OverlayTextSettings
			);
		}

		public override int GetHashCode()
		{
			return HashCodeUtility.GetHashForObjects(new object[] { CameraName, PrivacyMaskSettings, OverlayTextSettings });
		}

		#endregion
	}
}
