/*
 * Describes an Acfa device unit in the configurator, adding group membership on top of the base
 * unit descriptor. Its display id is computed from the base id and the nearest ancestor that has a
 * non-empty display id, and assignments to it are ignored. The constructor ties a membership
 * manager to a live stream of group ids for this access point, and Save stores the unit before the
 * membership. The IDynamicProperties members only forward to the base class.
 */
using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using System;
using System.Linq;
using System.Reactive.Linq;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    public class AcfaDeviceUnitTypeDescriptor : UnitTypeDescriptor, IAcfaDeviceUnitTypeDescriptor
    {
        readonly MembershipManager _membershipManager;

        [PropertyGridViewIgnore]
        public override Framework.Utility.DisplayId DisplayId
        {
            get
            {
                string val = base.DisplayId.ToString();
                if (val.IsNullOrEmpty())
                {
                    // An empty base id gets no parent prefix.
                    return val;
                }

                IUnitTypeDescriptor unitTypeDescriptor = this;

                Framework.Utility.DisplayId parentVal = (string)null;
                // Climbs the parent chain until it reaches an ancestor with a non-empty display id
                // or runs out of parents.
                while ((parentVal == (string)null || parentVal.IsEmpty) && unitTypeDescriptor.Parent.HasValue)
                {
                    unitTypeDescriptor = unitTypeDescriptor.Parent.Value;
                    parentVal = ((IFriendlyNamedObject)unitTypeDescriptor).DisplayId;
                }

                if (!parentVal.IsEmpty)
                {
                    var prefix = (string)parentVal + GlobalConsts.DISPLAY_NAME_PART_SEPARATOR;
                    // If the base id already starts with the parent id plus the separator
                    // constant, it is returned as is, so the prefix is never doubled. Otherwise
                    // the two are joined with a dot: parent "A" and id "B" give "A.B".
                    return (val.StartsWith(prefix)) ? val :
                        string.Format("{0}.{1}", parentVal, val);
                }

                return val;
            }
            // Assignments are discarded, because the getter always builds the value.
            set
            {} // Do nothing!
        }

        public AcfaDeviceUnitTypeDescriptor(IConfigUnit configUnit, string domain,
                                             EUnitDisplayMode displayMode, IUnitTypeDescriptor parent) :
            base(configUnit, domain, displayMode, parent)
        {
            // Looks up the root collection for this descriptor's domain through the service
            // locator.
            var rootCollection = ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection.GetRoot(domain);
            // The manager receives the group ids of the Acfa groups watched for this access point,
            // so it follows later group changes.
            _membershipManager = new MembershipManager(AccessPoint, rootCollection.DomainComponentCollections
                .WatchAcfaGroups(AccessPoint).Select(c => c.GroupIds));
        }

        public override void Save()
        {
            // The unit is saved first and its group membership second.
            base.Save();
            _membershipManager.Save();
        }
           
        #region IGroupMemberDescriptor Members
        public IGroupMembership GroupMembership
        {
            get { return _membershipManager; }
        }
        #endregion

        #region IDynamicProperties Members

        /// <summary>
        /// These explicit interface members only pass through to the inherited implementation.
        /// </summary>
        bool IDynamicProperties.IsAcquiringDynamicProperties 
        { 
            get {
                return base.IsAcquiringDynamicProperties; 
            }
        }

        event EventHandler IDynamicProperties.AcquiringDynamicPropertiesStarted
        {
            add
            {
                base.AcquiringDynamicPropertiesStarted += value;
            }
            remove
            {
                base.AcquiringDynamicPropertiesStarted -= value;
            }
        }

        event EventHandler IDynamicProperties.AcquiringDynamicPropertiesEnded
        {
            add
            {
                base.AcquiringDynamicPropertiesEnded += value;
            }
            remove
            {
                base.AcquiringDynamicPropertiesEnded -= value;
            }
        }

        void IDynamicProperties.BeginAcquiringDynamicProperties()
        {
            base.BeginAcquiringDynamicProperties();
        }

        void IDynamicProperties.EndAcquiringDynamicProperties()
        {
            base.EndAcquiringDynamicProperties();
        }
        #endregion
    }
}
