using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.Framework.Utility.DependencyInjector;
using System.Reactive.Linq;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    /// <summary>
    /// Descriptor for an access-control (ACFA) controller unit; like its devices, its group membership
    /// is tracked and saved along with its own properties.
    /// </summary>
    public class AcfaUnitTypeDescriptor : UnitTypeDescriptor, IAcfaUnitTypeDescriptor
    {
        readonly MembershipManager _membershipManager;

        public AcfaUnitTypeDescriptor(IConfigUnit configUnit, string domain,
                                      EUnitDisplayMode displayMode, IUnitTypeDescriptor parent) :
            base(configUnit, domain, displayMode, parent)
        {
            var rootCollection = ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection.GetRoot(domain);
            _membershipManager = new MembershipManager(AccessPoint, rootCollection.DomainComponentCollections
                .WatchAcfaGroups(AccessPoint).Select(c => c.GroupIds));
        }

        public override void Save()
        {
            base.Save();
            _membershipManager.Save();
        }

        public IGroupMembership GroupMembership
        {
            get { return _membershipManager; }
        }
    }
}
