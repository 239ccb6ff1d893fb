/*
 * Factory that builds group configurable objects, handing each one the business layer provider it
 * was given so callers pass only the group data.
 */
using DRAREREX.System.Configuration.Contracts.Devices.Factory;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.System.Configuration.Contracts.Devices.ConfigurableObject;
using garvito.ngp.BusinessLayer.Global;
using DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.System.Configuration.Controllers.Devices
{
    public class GroupConfigurableObjectFactory : IGroupConfigurableObjectFactory
    {
        readonly IBusinessLayerProvider _blProvider;

        public GroupConfigurableObjectFactory(IBusinessLayerProvider blProvider)
        {
            _blProvider = Guard.ArgumentNotNull(blProvider, "blProvider");
        }

        /// <summary>
        /// Only group is checked; root is passed through as given, and name defaults to an empty
        /// string.
        /// </summary>
        public IBaseConfigurableObject CreateGroupConfigurableObject(Group group, Group root, string name = "")
        {
            Guard.ArgumentNotNull(group, "group");

            return new GroupConfigurableObject(_blProvider, group, root, name);
        }
    }
}
