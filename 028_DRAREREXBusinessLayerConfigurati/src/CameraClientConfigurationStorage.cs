/*
 * Keeps a user's list of camera client entries, each pairing a camera name with a query and
 * fragments-search settings, and offers lookups and updates keyed by camera name. Each lookup or
 * setter acts on the first entry whose name matches. Apart from deserialization, SetQuery is what
 * adds an entry for a new name, and later setters change that entry in place. The list is
 * serialized as a count plus one indexed entry per item, along with a Revision that
 * CameraConfigurationManager increments before each save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Utility;
using JetBrains.Annotations;

namespace DRAREREX.BusinessLayer.Configuration
{
	[Serializable]
	public class CameraClientConfigurationStorage : SerializableObject, ICameraClientConfigurationStorage
	{
		private const int SERIALIZATION_VERSION = 2;
		private const string ENTRY_VERSION = "MomentQuestSettings.version";
		private const string ENTRY_CAMERA_CONFIGURATION_MAP = "criterionMap";
		private const string ENTRY_COUNT = "count";
		private const string ENTRY_REVISION = "revision";

		[NotNull]
		private readonly List<CameraClientConfiguration> _source;

		public CameraClientConfigurationStorage()
		{
			_source = new List<CameraClientConfiguration>();
		}

		public long Revision { get; set; }

		#region SerializableObject

		public CameraClientConfigurationStorage([NotNull] SerializationInfo info, StreamingContext context)
			: base(info, context, VersionCheck.ThrowMismatch)
		{
			_source = new List<CameraClientConfiguration>();
			
			// The stored version decides whether a revision entry exists: data written at version
			// 1 has none, so Revision becomes 0 for it, while version 2 data supplies the stored
			// value.
			int previousSerializationVersion = info.TryGetValue<int>(ENTRY_VERSION);
			int cnt = info.GetInt32(ENTRY_COUNT);
			for (var i = 0; i < cnt; ++i)
			{
				// Entries are read back under the same indexed names GetObjectData writes; with a
				// count of 2 these are criterionMap0 and criterionMap1.
				_source.Add(info.GetValue(ENTRY_CAMERA_CONFIGURATION_MAP + i, typeof(CameraClientConfiguration)) as CameraClientConfiguration);
			}
			Revision = previousSerializationVersion < SERIALIZATION_VERSION ? 0 : info.GetInt64(ENTRY_REVISION);
		}

		protected override string GetVersionEntry()
		{
			return ENTRY_VERSION;
		}

		protected override int GetSerializationVersion()
		{
			return SERIALIZATION_VERSION;
		}

		public override void GetObjectData([NotNull] SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue(ENTRY_REVISION, Revision);
			info.AddValue(ENTRY_COUNT, _source.Count);
			// The running counter gives each entry its own key, ENTRY_CAMERA_CONFIGURATION_MAP
			// plus its list index, which the deserializing constructor reads back in the same
			// order.
			int count = 0;
			foreach (CameraClientConfiguration map in _source)
			{
				info.AddValue(ENTRY_CAMERA_CONFIGURATION_MAP + count, map, typeof(CameraClientConfiguration));
				count++;
			}
		}

		#endregion

		public bool Contains(string cameraName)
		{
			return _source.Any(map => map.CameraName == cameraName);
		}

		public IQuery GetQuery(string cameraName)
		{
			return _source
				.Where(config => config.CameraName == cameraName)
				.Select(config => config.Query)
				.FirstOrDefault();
		}

		public IFragmentsSearchSettings GetFragmentsSearchSettings(string cameraName)
		{
			// Returns null for a camera with no entry rather than letting First throw.
			if (!Contains(cameraName))
				return null;

			return _source.First(map => map.CameraName == cameraName).FragmentsSearchSettings;
		}

		public void SetQuery(string cameraName, [NotNull] IQuery query)
		{
			// Updates the first entry with this name; otherwise adds a new entry with new default
			// fragments-search settings.
			if (Contains(cameraName))
				_source.First(map => map.CameraName == cameraName).Query = query;
			else
				_source.Add(new CameraClientConfiguration(cameraName, query, new SerializableObjects.FragmentsSearchSettings()));
		}

		/// <summary>
		/// Only a camera that has its entry (made with its query) keeps the settings.
		/// </summary>
		public void SetFragmentsSearchSettings(string cameraName, [NotNull] IFragmentsSearchSettings settings)
		{
			if (Contains(cameraName))
				_source.First(map => map.CameraName == cameraName).FragmentsSearchSettings = settings;
		}

		public void Remove(string cameraName)
		{
			// Matches are copied with ToArray first, so removing from _source doesn't alter the
			// sequence being enumerated. Every entry with the name is removed, not just the first.
			foreach (var map in _source.Where(map => map.CameraName == cameraName).ToArray().CreateReverseIterator())
			{
				_source.Remove(map);
			}
		}

		#region .ctor, equals, hashcode, tostring

		public override string ToString()
		{
			var strBld = new System.Text.StringBuilder();
			foreach (CameraClientConfiguration map in _source)
			{
				strBld.AppendLine(string.Format("Camera - '{0}' Criteria - '{1}'", map.CameraName, map.Query));
			}
			return strBld.ToString();
		}

		public override bool Equals(object obj)
		{
			var storage = obj as CameraClientConfigurationStorage;
			if (storage == null)
				return false;
			// Order does not matter: the counts must match, and each of the other list's entries
			// must be found in this one by CameraClientConfiguration.Equals, which compares only
			// name and query.
			return storage._source.Count == _source.Count &&
				storage._source.All(map => _source.Contains(map));
		}

		public override int GetHashCode()
		{
			return HashCodeUtility.GetHashForObjects(_source);
		}

		#endregion
	}
}
