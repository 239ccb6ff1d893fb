/*
 * Holds one camera's client-side entry: a camera name, a search query and fragments-search
 * settings, with the settings kept inside a FragmentsSearchStorageEntry wrapper. It is written and
 * read through the SerializableObject base under its own version entry, and
 * CameraClientConfigurationStorage keeps a list of these entries. Reading is lenient about the
 * fragments settings: a missing or unreadable entry is logged and replaced with new default
 * settings.
 */
using System;
using System.Runtime.Serialization;
using DRAREREX.BusinessLayer.Configuration.SerializableObjects;
using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils.Logging;
using JetBrains.Annotations;

namespace DRAREREX.BusinessLayer.Configuration
{
	[Serializable]
	internal class CameraClientConfiguration : SerializableObject
	{
		private const int SERIALIZATION_VERSION = 1;
		private const string ENTRY_VERSION = "KeyToCriterionMap.version";
		private const string ENTRY_CAMERA_NAME = "key";
		private const string ENTRY_QUERY = "query";
		private const string ENTRY_FRAGMENT_SEARCH_STORAGE = "FragmentsSearchSettings";

		private FragmentsSearchStorageEntry _fragmentsSearchStorageEntry;

		/// <summary>
		/// Only the query goes through Guard; the key is assigned as given. The settings are
		/// wrapped in a new storage entry, and the FragmentsSearchSettings property reads and
		/// writes through that entry.
		/// </summary>
		public CameraClientConfiguration([NotNull] string key, [NotNull] IQuery query,
			[NotNull] IFragmentsSearchSettings settings)
		{
			CameraName = key;
			Query = Guard.ArgumentNotNull(query, ENTRY_QUERY);
			_fragmentsSearchStorageEntry = new FragmentsSearchStorageEntry(settings);
		}

		public string CameraName { get; set; }

		public IQuery Query { get; set; }

		public IFragmentsSearchSettings FragmentsSearchSettings
		{
			get { return _fragmentsSearchStorageEntry.FragmentsSearchSettings; }
			set { _fragmentsSearchStorageEntry.FragmentsSearchSettings = value; }
		}

		#region SerializableObject

		protected CameraClientConfiguration([NotNull] SerializationInfo info, StreamingContext context)
			: base(info, context, VersionCheck.UpdateOnMismatch)
		{
			CameraName = info.GetString(ENTRY_CAMERA_NAME);
			// A stored null query fails the type test, so Query is set to null instead of throwing
			// on the cast.
			if (info.GetValue(ENTRY_QUERY, typeof (IQuery)) is IQuery)
				Query = (IQuery) info.GetValue(ENTRY_QUERY, typeof (IQuery));
			else
				Query = null;

			loadFragmentsSearchStorageEntry(info);
		}

		protected override string GetVersionEntry()
		{
			return ENTRY_VERSION;
		}

		protected override int GetSerializationVersion()
		{
			return SERIALIZATION_VERSION;
		}

		private void loadFragmentsSearchStorageEntry(SerializationInfo info)
		{
			try
			{
				// SerializationInfo.GetValue throws when the named entry is absent, as in data
				// written without fragment settings; the catch only logs, so construction goes on.
				_fragmentsSearchStorageEntry = (FragmentsSearchStorageEntry) info.GetValue(ENTRY_FRAGMENT_SEARCH_STORAGE,
					typeof (FragmentsSearchStorageEntry));
			}
			catch (Exception e)
			{
				Log.Info(e, "Method to get FragmentsSearchStorageEntry threw an exception.");
			}

			// Covers both a caught exception and a stored null, so FragmentsSearchSettings has an
			// entry to forward to after deserialization.
			if (_fragmentsSearchStorageEntry == null)
				_fragmentsSearchStorageEntry = new FragmentsSearchStorageEntry(new FragmentsSearchSettings());
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue(ENTRY_CAMERA_NAME, CameraName);
			// The query is written with its runtime type, so the concrete query class is what gets
			// recorded.
			info.AddValue(ENTRY_QUERY, Query, Query.GetType());
			info.AddValue(ENTRY_FRAGMENT_SEARCH_STORAGE, _fragmentsSearchStorageEntry);
		}

		#endregion

		#region Equals, hashcode, tostring

		public override bool Equals(object obj)
		{
			var that = obj as CameraClientConfiguration;
			if (that == null)
				return false;

			// Equality uses only Query and CameraName, the same fields GetHashCode uses.
			// Fragments-search settings don't affect it, so entries that differ only in those
			// settings compare equal.
			return Query.Equals(that.Query) &&
			       that.CameraName == CameraName;
		}

		public override string ToString()
		{
			return string.Format("CameraName - '{0}' Criterion - '{1}'", CameraName, Query);
		}

		public override int GetHashCode()
		{
			return HashCodeUtility.GetHashForObjects(new object[] {CameraName, Query});
		}

		#endregion
	}
}
