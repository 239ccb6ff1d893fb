/*
 * Root collection for the license tool. The nodes go to the base constructor, and the override
 * below builds a LicenseRootContainer when the base asks for one for a given ConnectionNode.
 */
using System.Collections.Generic;
using DRAREREX.Application.LicenseTool.Contracts;
using DRAREREX.Application.LicenseTool.RootContainer;
using DRAREREX.BusinessLayer.Model;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Application.LicenseTool.RootCollection
{
    internal class LicenseRootCollection : BaseRootCollection<ILicenseRootContainer>
    {
        public LicenseRootCollection(IEnumerable<ConnectionNode> nodes)
            :base(nodes)
        {
        }

        public override ILicenseRootContainer CreateRootContainer(ConnectionNode node)
        {
            return new LicenseRootContainer(node);
        }
    }
}
