/*
 * Reads users' saved layout configuration from application configuration storage and groups it
 * into one LayoutsSnapshot per user id, trying the v2 node names first and falling back to the v1
 * and older keys. TryLoadLayoutSnapshots is the main entry: the v2 revision node decides whether
 * the v2 path runs or the whole load is handed to tryLoadVersion1. Both paths read the layout
 * descriptions, fetch each layout, and file the description under its owner and, when a role is
 * shared, under the current user as well. Then they attach a saved layout order to each snapshot,
 * and the v2 path also attaches current, favorite and alarm layout settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using Guard = DRAREREX.Framework.BaseUtils.Guard;
using GlobalConsts = DRAREREX.Framework.BaseUtils.GlobalConsts;

namespace DRAREREX.BusinessLayer.Model
{
	public class LegacyLayoutConfigurationProvider
	{
		#region nested types
		/// <summary>
		/// Binary-serialized value of the v2 revision node; only HashTag is read here, to tell
		/// whether v2 data exists.
		/// </summary>
		[Serializable] public class UserLayotsRevision
		{
			public string HashTag { get; set; }
			public Author Author { get; set; }
		}

		[Serializable]
		public class Author
		{
			public Guid Id;
			public string Name;
			public string Host;
		}
		#endregion

		private const string V1_LAYOUT_DESCRIPTIONS_NODE_NAME = "UserLayouts.Common";
		private const string V1_USER_LAYOUTS_ORDER_NODE_NAME = "UserLayoutsOrder.{0}";
		private const string V1_USER_LAYOUT_NODE_NAME = "UserLayouts.{0}";
		private const string V1_LAYOUTS_HASHTAG_NODE_NAME = "UserLayouts.Hashtag";
		private const string V1_USER_CURRENT_LAYOUT_ID_NODE_NAME = "UserCurrentLayoutId.{0}";
		private const string OLD_USER_CURRENT_LAYOUT_NODE_NAME = "UserCurrentLayout.{0}";

		private const string V2_NAMESPACE = "UserLayouts.v2.";
		private const string LAYOUT_DESCRIPTIONS_NODE_NAME = "UserLayouts.v2.Descriptions";
		private const string LAYOUT_NODE_NAME = "UserLayouts.v2.Layout.{0}";
		private const string LAYOUTS_ORDER_NODE_NAME = "UserLayouts.v2.Order.{0}";
		private const string CURRENT_LAYOUT_NODE_NAME = "UserLayouts.v2.CurrentLayout.{0}";
		private const string FAVORITE_LAYOUT_GUID_NAME = "UserLayouts.v2.FavoriteLayoutGuid.{0}";
		private const string ALARM_LAYOUT_GUID_NAME = "UserLayouts.v2.AlarmLayoutGuid.{0}";
		private const string IS_ALARM_LAYOUT_ENABLED = "UserLayouts.v2.IsAlarmLayoutEnabled.{0}";
		private const string IS_FAVORITE_LAYOUT_ENABLED = "UserLayouts.v2.IsFavoriteLayoutEnabled.{0}";
		private const string LAYOUTS_REVISION_NODE_NAME = "UserLayouts.v2.Revision";
		private const string DYNAMIC_LAYOUT_GUID_NAME = "UserLayouts.v2.DynamicLayoutGuid.{0}";
		private const string IS_DYNAMIC_LAYOUT_ENABLED = "UserLayouts.v2.IsDynamicLayoutEnabled.{0}";

		private IConfigurationManager _configurationManager;

		/// <summary>
		/// Evaluated on every access, so each read goes to whatever ApplicationConfiguration the
		/// manager returns at that moment.
		/// </summary>
		private ISystemConfigurationStorage currentStorage
		{
			get { return _configurationManager.ApplicationConfiguration; }
		}

		public LegacyLayoutConfigurationProvider(IConfigurationManager configurationManager)
		{
			// The manager is passed through ArgumentNotNull and kept for storage access and
			// current-user lookups.
			_configurationManager = configurationManager.ArgumentNotNull("configurationManager");
		}


		/// <summary>
		/// Returns true with a possibly empty dictionary when v2 descriptions are missing or
		/// readable. It returns false when the v2 revision or description node fails for a reason
		/// other than absence. When the revision node is absent, the result of the v1 load is
		/// returned instead.
		/// </summary>
		public bool TryLoadLayoutSnapshots(out Dictionary<Guid, LayoutsSnapshot> userLayoutsSnapshots)
		{
			var storage = currentStorage;
			userLayoutsSnapshots = new Dictionary<Guid, LayoutsSnapshot>();

			StorageNode<string> hashTag;
			// Only a NotFound revision falls back to v1; an unreadable revision makes the whole
			// load fail.
			if (!tryGetRevisionHashTag(storage, out hashTag))
				return hashTag.NotFound && tryLoadPreviousVersionLayoutsSnapshot(out userLayoutsSnapshots);
				
			Log.Info("Trying load legacy layouts snapshot...");
			StorageNode<IList<LayoutDescription>> layoutDescriptions;
			if (!tryLoadLayoutDescriptions(storage, out layoutDescriptions))
				return false;

			foreach (var layoutDescription in layoutDescriptions.Value)
			{
				ILayout layout;
				// The return value is ignored: a layout that cannot be loaded leaves layout null,
				// and the description is still recorded.
				tryGetLayout(layoutDescription.LayoutGuid, currentStorage, out layout);
				addLayoutToLayoutSnapshot(layoutDescription.Owner, userLayoutsSnapshots, layoutDescription, layout);

				// A layout owned by someone else is copied into the current user's snapshot when
				// any of its shared role keys matches one of the current user's role sids.
				if (layoutDescription.Owner != _configurationManager.CurrentUser.Sid)
				{
					if (layoutDescription.SharedRolesPrivileges.Keys.Intersect(_configurationManager.CurrentUser.Roles.Select(r => r.Sid)).Any())
						addLayoutToLayoutSnapshot(_configurationManager.CurrentUser.Sid, userLayoutsSnapshots, layoutDescription, layout);
				}
			}

			foreach (var keyValuePair in userLayoutsSnapshots)
			{
				var userId = keyValuePair.Key;
				var snapshot = keyValuePair.Value;
				
				// Runs after all descriptions are distributed, so the order covers every layout a
				// user ended up with, shared ones included.
				snapshot.LayoutsOrder = loadLayoutsOrder(userId, keyValuePair.Value.UserLayouts.As<List<ILayout>>(), storage);

				Guid currentLayoutId;
				// The result is ignored; CurrentLayout takes whatever id the lookup left,
				// Guid.Empty when nothing was found and no exception occurred.
				tryLoadUserCurrentLayout(userId, out currentLayoutId); 
				snapshot.CurrentLayout = currentLayoutId;
				
				Guid favoriteLayoutGuid, alarmLayoutGuid;
				loadAlarmAndFavoriteLayoutGuid(userId, out favoriteLayoutGuid, out alarmLayoutGuid);

				bool isFavoriteLayoutEnabled, isAlarmLayoutEnabled;
				loadAlarmAndFavoriteEnable(userId, out isFavoriteLayoutEnabled, out isAlarmLayoutEnabled);

				snapshot.FavoriteLayoutGuid = favoriteLayoutGuid;
				snapshot.AlarmLayoutGuid = alarmLayoutGuid;
				snapshot.IsAlarmLayoutEnabled = isAlarmLayoutEnabled;
				snapshot.IsFavoriteLayoutEnabled = isFavoriteLayoutEnabled;
			}
			
			Log.Info("Loading of legacy layouts snapshot done.");
			return true;
		}
		
		/// <summary>
		/// Key and Revision are copied into hashTag before the found check, so the caller can test
		/// NotFound on a miss; Value is set only when the v2 revision was read.
		/// </summary>
		private bool tryGetRevisionHashTag(ISystemConfigurationStorage storage, out StorageNode<string> hashTag)
		{
			StorageNode<UserLayotsRevision> revisionNode = null;
			
			var isFoundV2LayoutRevision = storage.TryGetValue(LAYOUTS_REVISION_NODE_NAME, SerializationFormat.Binary, ref revisionNode);
			hashTag = new StorageNode<string>(revisionNode.Key, revisionNode.Revision);
			if (!isFoundV2LayoutRevision)
				return false;
				
			hashTag.Value = revisionNode.Value.HashTag;
			return true;
		}

		/// <summary>
		/// Tries to get user current layout.
		/// </summary>
		private bool tryLoadUserCurrentLayout(Guid owner, out Guid layoutId)
		{
			layoutId = Guid.Empty;
			try
			{
				var nodeName = String.Format(CURRENT_LAYOUT_NODE_NAME, owner);
				if (currentStorage.TryGetValue(nodeName, SerializationFormat.Binary, out layoutId))
					return true;

				nodeName = String.Format(V1_USER_CURRENT_LAYOUT_ID_NODE_NAME, owner);
				if (currentStorage.TryGetValue(nodeName, out layoutId))
					return true;

				nodeName = String.Format(OLD_USER_CURRENT_LAYOUT_NODE_NAME, owner);
				ILayout layout;
				if (currentStorage.TryGetValue(nodeName, out layout))
				{
					layoutId = layout.LayoutGuid;
					return true;
				}
			}
			catch (Exception e)
			{
				Log.Error(e, "Cannot load last selected user layout.");
			}
			return false;
		}

		/// <summary>
		/// A missing favorite or alarm node falls back to GlobalConsts.ToGuid(4), so these ids are
		/// always set.
		/// </summary>
		private void loadAlarmAndFavoriteLayoutGuid(Guid owner, out Guid favoriteLayoutGuid, out Guid alarmLayoutGuid)
		{
			var storage = currentStorage;
			var  nodeName = String.Format(FAVORITE_LAYOUT_GUID_NAME, owner);
			if (!storage.TryGetValue(nodeName, SerializationFormat.Binary, out favoriteLayoutGuid))
				favoriteLayoutGuid = GlobalConsts.ToGuid(4);

			var  nodeName1 = String.Format(ALARM_LAYOUT_GUID_NAME, owner);
			if (!storage.TryGetValue(nodeName1, SerializationFormat.Binary, out alarmLayoutGuid))
				alarmLayoutGuid = GlobalConsts.ToGuid(4);
		}

		/// <summary>
		/// Return values are ignored, so a missing flag keeps whatever value the storage lookup
		/// assigned to the out parameter.
		/// </summary>
		private void loadAlarmAndFavoriteEnable(Guid owner, out bool isFavoriteLayoutEnabled, out bool isAlarmLayoutEnabled)
		{
			var nodeName = String.Format(IS_FAVORITE_LAYOUT_ENABLED, owner);
			currentStorage.TryGetValue(nodeName, SerializationFormat.Binary, out isFavoriteLayoutEnabled);

			var nodeName1 = String.Format(IS_ALARM_LAYOUT_ENABLED, owner);
			currentStorage.TryGetValue(nodeName1, SerializationFormat.Binary, out isAlarmLayoutEnabled);
		}

		/// <summary>
		/// Keeps descriptions owned by owner, plus role-shared ones when owner is the current user.
		/// A null input yields an empty sequence.
		/// </summary>
		private IEnumerable<LayoutDescription> getUserLayoutDescriptions(Guid owner, IEnumerable<LayoutDescription> layoutDescriptions)
		{
			var result = (layoutDescriptions != null)
							 ? layoutDescriptions.Where(o => o.Owner == owner || 
													 (owner == _configurationManager.CurrentUser.Sid && 
													 o.SharedRolesPrivileges.Keys.Intersect(_configurationManager.CurrentUser.Roles.Select(r => r.Sid)).Any())).ToList()
							 : null;

			return result ?? Enumerable.Empty<LayoutDescription>();
		}

		private List<ILayout> loadUserLayouts(IEnumerable<LayoutDescription> layoutDescriptions, ISystemConfigurationStorage storage)
		{
			return loadLayouts(layoutDescriptions, storage);
		}
		
		/// <summary>
		/// Merges the saved order with the layouts actually loaded. Saved ids that no longer exist
		/// are dropped, and unsaved layouts go first in load order. Example: layouts A,B,C,D and
		/// saved order D,X give missing A,B,C, reversed to C,B,A and each inserted at index 0,
		/// ending as A,B,C,D. With no layouts the storage is not read.
		/// </summary>
		private IList<Guid> loadLayoutsOrder(Guid owner, List<ILayout> userLayouts, ISystemConfigurationStorage storage)
		{
			if (!userLayouts.Any())
				return new List<Guid>();

			var layoutIds = userLayouts.Select(d => d.LayoutGuid).ToList();

			IList<Guid> layoutsOrder;
			// With no stored order anywhere, the load order is used as is.
			if (!tryGetLayoutsOrder(owner, storage, out layoutsOrder))
				return layoutIds;

			// Intersect also removes duplicate ids from the saved order.
			var savedLayoutsOrder = layoutsOrder.Intersect(layoutIds).ToList();
			layoutIds.Except(savedLayoutsOrder).Reverse().ForEach(o => savedLayoutsOrder.Insert(0, o));
			return savedLayoutsOrder;
		}

		/// <summary>
		/// Reads the v2 order node. Only a NotFound node falls back to the v1 order key, so an
		/// unreadable v2 node returns false without trying v1. Exceptions are logged and give
		/// false.
		/// </summary>
		private bool tryGetLayoutsOrder(Guid owner, ISystemConfigurationStorage storage, out IList<Guid> layoutsOrder)
		{
			layoutsOrder = null;
			StorageNode<IList<Guid>> storageNode = null;

			try
			{
				if (storage.TryGetValue(getLayoutsOrderNodeName(owner), SerializationFormat.Binary, ref storageNode))
				{
					layoutsOrder = storageNode.Value;
					return true;
				}
					
				return storageNode.NotFound && tryGetLayoutsOrderOfVersion1(owner, storage, out layoutsOrder);
			}
			catch (Exception e)
			{
				Log.Error(e, "Cannot load layout order");
			}
			
			return false;
		}

		private string getLayoutsOrderNodeName(Guid owner)
		{
			return string.Format(LAYOUTS_ORDER_NODE_NAME, owner);
		}

		/// <summary>
		/// Succeeds when the v2 node is not Invalid and was found, or was not found but the v1 key
		/// yields the layout. OnDeserialization is called on the result from either source.
		/// Failures, thrown ones included, return false.
		/// </summary>
		private bool tryGetLayout(Guid layoutId, ISystemConfigurationStorage storage, out ILayout layout)
		{
			layout = null;
			StorageNode<ILayout> storageNode = null;

			try
			{
				if(storage.TryGetValue(string.Format(LAYOUT_NODE_NAME, layoutId), SerializationFormat.Binary, ref storageNode))
					layout = storageNode.Value;

				if (!storageNode.Invalid && (!storageNode.NotFound || tryGetLayoutOfVersion1(layoutId, storage, out layout)))
				{
					layout.OnDeserialization(this);
					return true;
				}
			}
			catch (Exception e)
			{
				Log.Error(e, "Cannot load layout with id: {0}", layoutId);
			}

			return false;
		}

		/// <summary>
		/// A missing descriptions node counts as success with an empty list, so v2 data with a
		/// revision but no layouts loads as an empty snapshot set. Only an Invalid node returns
		/// false.
		/// </summary>
		private bool tryLoadLayoutDescriptions(ISystemConfigurationStorage storage, out StorageNode<IList<LayoutDescription>> descriptions)
		{
			descriptions = null;
			if (storage.TryGetValue(LAYOUT_DESCRIPTIONS_NODE_NAME, SerializationFormat.Binary, ref descriptions))
			{
				// IsOwnedByCurrentUser is set after reading, comparing each owner with the current
				// user's sid.
				descriptions.Value.ForEach(d => d.IsOwnedByCurrentUser = d.Owner == _configurationManager.CurrentUser.Sid);
				return true;
			}

			if (descriptions.Invalid)
				return false;

			descriptions.Value = new List<LayoutDescription>();
			return true;
		}

		/// <summary>
		/// Layouts that cannot be loaded are skipped, so the result may be shorter than the input
		/// but keeps its order.
		/// </summary>
		public IEnumerable<ILayout> LoadLayouts(IEnumerable<LayoutDescription> layoutDescriptions)
		{
			return loadLayouts(layoutDescriptions, currentStorage);
		}
		

		private List<ILayout> loadLayouts(IEnumerable<LayoutDescription> layoutDescriptions, ISystemConfigurationStorage storage)
		{
			var layouts = new List<ILayout>();
			foreach (var layoutId in layoutDescriptions.Select(d => d.LayoutGuid))
			{
				ILayout layout;
				if (tryGetLayout(layoutId, storage, out layout))
					layouts.Add(layout);
			}

			return layouts;
		}
		
		private bool tryLoadPreviousVersionLayoutsSnapshot(out Dictionary<Guid, LayoutsSnapshot> snapshots)
		{
			return tryLoadVersion1(out snapshots);
		}

		/// <summary>
		/// Mirrors the v2 path using v1 keys. The hashtag is only checked for failure, and a lookup
		/// that failed for a reason other than absence throws ApplicationException. Missing v1
		/// descriptions return false, while unreadable ones throw. Only layout order is filled in
		/// per snapshot, and the result is true only when at least one snapshot was built.
		/// </summary>
		private bool tryLoadVersion1(out Dictionary<Guid, LayoutsSnapshot> snapshots)
		{
			Log.Info("Trying load layouts snapshot of version 1...");

			var errorMessage = "[LayoutManger] loading previous version layout snapshot failed.";
			snapshots = new Dictionary<Guid, LayoutsSnapshot>();

			StorageNode<string> hashTag;
			if (!tryGetRevisionHashTagOfVersion1(out hashTag) && !hashTag.NotFound)
				throw new ApplicationException(errorMessage);
				
			
			StorageNode<IList<LayoutDescription>> layoutDescriptions;
			if (!tryLoadLayoutDescriptionsOfVersion1(out layoutDescriptions))
			{
				if (layoutDescriptions.NotFound)
					return false;

				throw new ApplicationException(errorMessage);
			}


			foreach (var layoutDescription in layoutDescriptions.Value)
			{
				ILayout layout;
				// Uses only the v1 layout key and does not call OnDeserialization, unlike
				// tryGetLayout.
				tryGetLayoutOfVersion1(layoutDescription.LayoutGuid, currentStorage, out layout);
				addLayoutToLayoutSnapshot(layoutDescription.Owner, snapshots, layoutDescription, layout);

				if (layoutDescription.Owner != _configurationManager.CurrentUser.Sid)
				{
					if (layoutDescription.SharedRolesPrivileges.Keys.Intersect(_configurationManager.CurrentUser.Roles.Select(r => r.Sid)).Any())
						addLayoutToLayoutSnapshot(_configurationManager.CurrentUser.Sid, snapshots, layoutDescription, layout);
				}
			}

			foreach (var snapshot in snapshots)
				snapshot.Value.LayoutsOrder = loadLayoutsOrderOfVersion1(snapshot.Key, snapshot.Value.UserLayouts.As<List<ILayout>>());
				
			var hasUserLayoutsSnapshot = snapshots.Any();
			if (hasUserLayoutsSnapshot) 
				Log.Info("Layouts configuration was loaded from previous schema version successfully.");
			return hasUserLayoutsSnapshot;
		}
		
		/// <summary>
		/// Creates the user's snapshot on first use. The description is always added, but the
		/// layout only when non-null, so LayoutDescriptions can hold more entries than UserLayouts.
		/// UserLayouts is cast back to List&lt;ILayout&gt;, which matches the list created here.
		/// </summary>
		private static void addLayoutToLayoutSnapshot(Guid userId, Dictionary<Guid, LayoutsSnapshot> userLayoutsSnapshots, LayoutDescription layoutDescription, ILayout layout)
		{
			LayoutsSnapshot snapshot;
			if (!userLayoutsSnapshots.TryGetValue(userId, out snapshot))
			{
				snapshot = new LayoutsSnapshot {LayoutDescriptions = new List<LayoutDescription>(), UserLayouts = new List<ILayout>()};
				userLayoutsSnapshots[userId] = snapshot;
			}

			snapshot.LayoutDescriptions.Add(layoutDescription);

			if(layout != null)
				snapshot.UserLayouts.As<List<ILayout>>().Add(layout);
		}
		
		private bool tryGetRevisionHashTagOfVersion1(out StorageNode<string> hashTag)
		{
			hashTag = null;
			return currentStorage.TryGetValue(V1_LAYOUTS_HASHTAG_NODE_NAME, ref hashTag);
		}

		/// <summary>
		/// v1 stores ILayoutDescription items; they are cast to LayoutDescription and wrapped in a
		/// node under the v2 descriptions name with an empty revision. On a miss, the returned node
		/// carries the v1 node's revision for the caller's NotFound check.
		/// </summary>
		private bool tryLoadLayoutDescriptionsOfVersion1(out StorageNode<IList<LayoutDescription>> descriptions)
		{
			StorageNode<IList<ILayoutDescription>> node = null;
			if (currentStorage.TryGetValue(V1_LAYOUT_DESCRIPTIONS_NODE_NAME, ref node))
			{
				descriptions = new StorageNode<IList<LayoutDescription>>(LAYOUT_DESCRIPTIONS_NODE_NAME, String.Empty) { Value = node.Value.Cast<LayoutDescription>().ToList() };
								
				descriptions.Value.ForEach(d => d.IsOwnedByCurrentUser = d.Owner == _configurationManager.CurrentUser.Sid);
				return true;
			}

			descriptions = new StorageNode<IList<LayoutDescription>>(LAYOUT_DESCRIPTIONS_NODE_NAME, node.Revision);
			return false;
		}

		/// <summary>
		/// Same as loadLayouts but reads the v1 layout key, skipping failures and not calling
		/// OnDeserialization.
		/// </summary>
		private List<ILayout> loadUserLayoutsOfVersion1(IEnumerable<LayoutDescription> layoutDescriptions)
		{
			var layouts = new List<ILayout>();
			foreach (var layoutId in layoutDescriptions.Select(d => d.LayoutGuid))
			{
				ILayout layout;
				if (tryGetLayoutOfVersion1(layoutId, currentStorage, out layout))
					layouts.Add(layout);
			}

			return layouts;
		}

		private bool tryGetLayoutOfVersion1(Guid layoutId, ISystemConfigurationStorage storage, out ILayout layout)
		{
			layout = null;
			StorageNode<ILayout> storageNode = null;
			try
			{
				if (storage.TryGetValue(String.Format(V1_USER_LAYOUT_NODE_NAME, layoutId), ref storageNode))
				{
					layout = storageNode.Value;
					return true;
				}
			}
			catch (Exception e)
			{
				Log.Error(e, "Cannot load layout with id: {0}", layoutId);
			}

			return false;
		}

		/// <summary>
		/// Same merge as loadLayoutsOrder, but only the v1 order key is consulted.
		/// </summary>
		private IList<Guid> loadLayoutsOrderOfVersion1(Guid owner, List<ILayout> userLayouts)
		{
			if (!userLayouts.Any())
				return new List<Guid>();

			var layoutIds = userLayouts.Select(d => d.LayoutGuid).ToList();

			IList<Guid> layoutsOrder;
			if (!tryGetLayoutsOrderOfVersion1(owner, currentStorage, out layoutsOrder))
				return layoutIds;

			var savedLayoutsOrder = layoutsOrder.Intersect(layoutIds).ToList();
			layoutIds.Except(savedLayoutsOrder).Reverse().ForEach(o => savedLayoutsOrder.Insert(0, o));
			return savedLayoutsOrder;
		}
		
		private bool tryGetLayoutsOrderOfVersion1(Guid userId, ISystemConfigurationStorage storage, out IList<Guid> layoutsOrder)
		{
			return storage.TryGetValue(String.Format(V1_USER_LAYOUTS_ORDER_NODE_NAME, userId), out layoutsOrder);
		}
		
		/// <summary>
		/// Builds snapshots from user layout sets supplied by the configuration manager. Each set's
		/// layout sequence becomes both its descriptions and its order, and its current layout
		/// comes from GetUserCurrentLayout. Dictionary.Add throws if two sets share an owner.
		/// Returns true only when at least one set was read.
		/// </summary>
		[Obsolete]
		private bool tryLoadLayoutSetsFrom3xSchema(out Dictionary<Guid, LayoutsSnapshot> layoutSnapshots)
		{
			layoutSnapshots = new Dictionary<Guid, LayoutsSnapshot>();

			foreach (var layoutSet in _configurationManager.LoadUsersLayouts())
			{
				var owner = layoutSet.Owner;
				var layoutsOrder = new List<Guid>();
				var descriptions = new List<LayoutDescription>();
				foreach (var layout in layoutSet.Layouts)
				{
                    descriptions.Add(new LayoutDescription { Owner = owner, LayoutGuid = layout.LayoutGuid, IsOwnedByCurrentUser = owner == _configurationManager.CurrentUser.Sid});
					layoutsOrder.Add(layout.LayoutGuid);
				}

				layoutSnapshots.Add(owner, new LayoutsSnapshot {LayoutDescriptions = descriptions, LayoutsOrder = layoutsOrder, UserLayouts = layoutSet.Layouts, CurrentLayout = _configurationManager.GetUserCurrentLayout(owner)});
			}
			var hasUserLayoutsSnapshot = layoutSnapshots.Any();
			if (hasUserLayoutsSnapshot) 
				Log.Info("Layouts configuration was upgraded from product version 3.x schema successfully.");
			return hasUserLayoutsSnapshot;
		}
	}
}
