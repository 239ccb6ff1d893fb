/*
 * Collects group and membership changes by merging them into two protobuf requests, then sends
 * both over gRPC on Commit. Group changes go out first, then membership changes. Each request is
 * sent only when it is non-null and not empty. Dispose runs a CompositeDisposable that nulls both
 * requests. After that, Add calls do nothing and Commit throws ObjectDisposedException.
 */
using System;
using System.Reactive.Disposables;


using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.DeadlineService;

using Norvivio.Bl.Groups;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;

namespace DRAREREX.System.Configuration.Controllers.Devices
{
    public class ChangeGroupsTransaction : IDisposable
    {
        private readonly IRootContainer _root;
        /// <summary>
        /// Accumulates merged membership changes and is sent as is on Commit; set to null by the
        /// cleanup action.
        /// </summary>
        private SetObjectsMembershipRequest _membershipRequest;
        private ChangeGroupsRequest _groupsRequest;
        private readonly CompositeDisposable _cleanup;

        public ChangeGroupsTransaction(IRootContainer root)
        {
            _root = root;
            _membershipRequest = new SetObjectsMembershipRequest();
            _groupsRequest = new ChangeGroupsRequest();

            _cleanup = new CompositeDisposable
            {
                Disposable.Create(() =>
                {
                    _membershipRequest = null;
                    _groupsRequest = null;
                })
            };
        }

        public void AddMembershipChanges(SetObjectsMembershipRequest changes)
        {
            // Protobuf MergeFrom appends repeated fields and overwrites set singular fields. The
            // null-conditional turns calls after Dispose into silent no-ops.
            _membershipRequest?.MergeFrom(changes);
        }

        public void AddGroupsChanges(ChangeGroupsRequest changes)
        {
            _groupsRequest?.MergeFrom(changes);
        }

        public void Commit()
        {
            if (_cleanup.IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            if (_groupsRequest != null && !_groupsRequest.IsEmpty)
            {
                // Only the added, changed and removed group lists are copied into the request that
                // is sent.
                var request = new ChangeGroupsRequest();
                request.AddedGroups.Add(_groupsRequest.AddedGroups);
                request.ChangedGroupsInfo.Add(_groupsRequest.ChangedGroupsInfo);
                request.RemovedGroups.Add(_groupsRequest.RemovedGroups);

                _root.Grpc
                     .Execute<GroupManager.GroupManagerClient, ChangeGroupsResponse>((client) => client.ChangeGroups(request, null, _root.DeadlineService.Deadline(client, request)));
            }

            if (_membershipRequest != null && !_membershipRequest.IsEmpty)
            {
                // Sends the accumulated request itself, with a deadline chosen by operation
                // constant rather than by request.
                _root.Grpc.Execute<GroupManager.GroupManagerClient, SetObjectsMembershipResponse>((client) => client.
                    SetObjectsMembership(_membershipRequest, null, _root.DeadlineService.Deadline(client, EServiceOpertions.BusinessLayer_SetObjectsMembership)));
            }
        }

        public void Dispose()
        {
            // Commit never clears the requests, so calling it twice resends the same data until
            // this runs.
            _cleanup.Dispose();
        }


    }
}
