/*
 * Wraps a text event source descriptor as a configurable object that also tracks changes to its
 * group membership. Each time a business object is set, the membership subscription moves to it. A
 * membership change naming the parent group marks the object as modified until changes are
 * applied, or until changes are cancelled from the Critical state. When the object owns the
 * descriptor, it disposes replaced descriptors and the final one.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Configuration.Controllers.Devices.Descriptors;
using DRAREREX.System.Configuration.Contracts.Devices;
using System;
using System.Reactive.Disposables;
using System.Threading.Tasks;

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
    public class TextEventSourceConfigurableObject : BaseUnitConfigurableObject<ITextEventSourceTypeDescriptor>, IGroupMembershipChanges
    {
        private IDisposable _membershipSubscription;
        private bool _membershipChanged;
        /// <summary>
        /// When false, this object never disposes the descriptor it holds.
        /// </summary>
        private readonly bool _ownsBusinessObject;

        public bool HasMembershipChanges => BusinessObject.GroupMembership.HasMembershipChanges;

        public TextEventSourceConfigurableObject(ITextEventSourceTypeDescriptor textEventSourceTypeDescriptor, bool ownsBusinessObject = true)
            : base(textEventSourceTypeDescriptor, DisplayableObjectType.TextEventSource)
        {
            _ownsBusinessObject = ownsBusinessObject;
            // Re-subscribes to membership changes each time BusinessObjectUpdated reports a
            // descriptor.
            Cleanup.Add(BusinessObjectUpdated.Subscribe(subscribeMembershipChanges));
        }

        public override void Update(ITextEventSourceTypeDescriptor businessObject)
        {
            // Only a different instance is disposed; updating with the same descriptor keeps it
            // alive.
            if (_ownsBusinessObject && BusinessObject != businessObject)
            {
                BusinessObject?.Dispose();
            }

            base.Update(businessObject);
        }

        public override void Dispose()
        {
            if (_ownsBusinessObject)
            {
                BusinessObject.Dispose();
            }
            base.Dispose();
        }

        protected override async Task ProcessApplyChanges(IApplyChangesProgressTracker progressTracker)
        {
            await BusinessObject.SaveAsync();

            // Cleared only after the save completes; if SaveAsync throws, the flag and status stay
            // as they were.
            _membershipChanged = false;

            UpdateEditingStatus();
        }

        protected override EditingStatus HasChanges()
        {
            // The membership flag is OR-ed into the base status, so a membership change alone
            // makes the object modified.
            return base.HasChanges()
                | EditingStatus.GetModifiedStatus(_membershipChanged);
        }

        public override void CancelChanges()
        {
            // The flag resets only when cancelling from Critical; in any other state it survives
            // the cancel.
            if (CurrentState == ConfigurableObjectState.Critical)
            {
                _membershipChanged = false;
            }

            base.CancelChanges();
        }

        private void subscribeMembershipChanges(ITextEventSourceTypeDescriptor bo)
        {
            if (_membershipSubscription != null)
            {
                // Removes the previous descriptor's subscription from Cleanup before subscribing
                // to the new descriptor.
                Cleanup.Remove(_membershipSubscription);
            }

            _membershipSubscription = bo.GroupMembership.MembershipChanged.Subscribe(change =>
            {
                // Only a change whose current value equals the parent group's uid sets the flag,
                // and OR-ing keeps it set through later unrelated changes.
                _membershipChanged |= change.Item.Current == Parent?.BusinessObject.As<GroupTypeDescriptor>()?.Uid;

                UpdateEditingStatus();
            });
            Cleanup.Add(_membershipSubscription);
        }
    }
}
