/*
 * Tracks one access point's group memberships as an observable list plus pending edits.
 * GroupsChanged fills the list from the source stream and records each snapshot as the baseline.
 * AddGroup and RemoveGroup update the list and the added and removed sets, and publish each change
 * on MembershipChanged. RevertGroupMembershipChanges puts the list back to the last baseline. Save
 * turns the pending sets into one request on SaveMembershipChangesRequested and starts a fresh
 * edit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Norvivio.Bl.Groups;
using DynamicData;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.NblServices.Configurator
{
	public class MembershipManager : IGroupMembership, IGroupMembershipChanges
	{
		private readonly IObservable<IEnumerable<string>> _groupsChanged;
		private readonly string _accessPoint;

		/// <summary>
		/// Last snapshot from the source stream; stays null until a GroupsChanged subscriber
		/// receives one, and until then Revert leaves the list as it is.
		/// </summary>
		private IList<string> _initialGroupIds;
		private HashSet<string> _addedGroups = new();
		private HashSet<string> _removedGroups = new();

		private readonly Subject<Change<string>> _membershipChanged = new();
		private readonly SourceList<string> _groups = new();
		private readonly Subject<SetObjectsMembershipRequest> _setMembershipRequests = new();

		public MembershipManager(string accessPoint, IObservable<IEnumerable<string>> groupsChanged)
		{
			_accessPoint = accessPoint;
			_groupsChanged = groupsChanged;
		}

		/// <summary>
		/// Each subscription connects its observer to the shared list and also subscribes to the
		/// source stream, so the list is synced only while someone listens; disposing the
		/// subscription ends both.
		/// </summary>
		public IObservable<IChangeSet<string>> GroupsChanged => Observable.Create<IChangeSet<string>>((observer) =>
		{
			IDisposable groupsSubscription = _groups.Connect().Subscribe(observer);
			IDisposable initialMemberships = _groupsChanged.Subscribe((groups) =>
			{
				_groups.Edit(list =>
				{
					IList<string> groupIds = !groups.IsNullOrEmpty() ? groups.As<IList<string>>() ?? groups.ToList() : new List<string>();
					_initialGroupIds = groupIds;
					if (list.Count == 0)
					{
						list.AddRange(groupIds);
					}
					else
					{
						// Syncs by difference instead of clearing, so unchanged groups raise no
						// notifications; e.g. list [a,b] with snapshot [b,c] removes a and adds c.
						string[] currentGroups = list.AsArray();
						IEnumerable<string> toAdd = groupIds.Except(currentGroups);
						currentGroups.Except(groupIds).ForEach(r => list.Remove(r));
						list.AddRange(toAdd);
					}
				});
			});

			return new global::System.Reactive.Disposables.CompositeDisposable(groupsSubscription, initialMemberships);
		});

		public IObservable<Change<string>> MembershipChanged => _membershipChanged;

		public bool HasMembershipChanges => _addedGroups.Any() || _removedGroups.Any();

		public IObservable<SetObjectsMembershipRequest> SaveMembershipChangesRequested => _setMembershipRequests;

		public void AddGroup(string groupId)
		{
			// Short-circuit: re-adding a pending removal only cancels it, so removing g and then
			// adding g leaves both sets empty. Adding a group that is already a pending addition
			// changes nothing and emits nothing.
			if (_removedGroups.Remove(groupId) || _addedGroups.Add(groupId))
			{
				_groups.Add(groupId);
				_membershipChanged.OnNext(new Change<string>(ListChangeReason.Add,
					groupId));
			}
		}

		public void RemoveGroup(string groupId)
		{
			if (_addedGroups.Remove(groupId) || _removedGroups.Add(groupId))
			{
				_groups.Remove(groupId);
				_membershipChanged.OnNext(new Change<string>(ListChangeReason.Remove,
					groupId));
			}
		}

		public void RevertGroupMembershipChanges()
		{
			if (_initialGroupIds != null)
			{
				IList<string> original = _initialGroupIds;
				string[] current = _groups.Items.AsArray();
				if (!CollectionHelper.CollectionEqualsWithoutOrder(original, current))
					_groups.Edit(updater =>
					{
						updater.AddRange(original.Except(current));
						updater.RemoveMany(current.Except(original));
					});
			}

			// The sets are cleared even without a baseline, so HasMembershipChanges turns false.
			_addedGroups.Clear();
			_removedGroups.Clear();
		}

		public void Save()
		{
			var setMemberships = new SetObjectsMembershipRequest();
			setMemberships.AddedObjects.AddRange(_addedGroups.Select((groupId) => new Membership
				{ GroupId = groupId, Object = _accessPoint }));
			setMemberships.RemovedObjects.AddRange(_removedGroups.Select((groupId) => new Membership
				{ GroupId = groupId, Object = _accessPoint }));

			if (!setMemberships.IsEmpty)
			{
				// Fresh sets are assigned before publishing, so edits made by a subscriber of the
				// request count toward the next save; with nothing pending no request is emitted.
				_addedGroups = new HashSet<string>();
				_removedGroups = new HashSet<string>();

				_setMembershipRequests.OnNext(setMemberships);
			}
		}
	}
}
