using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Model.Folder
{
    /// <summary>
    /// A folder of the group tree holds no cameras itself: each camera tells the groups it belongs to.
    /// </summary>
    public partial class Folder
    {
        public IEnumerable<ICameraAdapter> Cameras => throw new NotSupportedException();

        public bool ContainsAny(IEnumerable<ICamera> cameras) => throw new NotSupportedException();
    }
}
