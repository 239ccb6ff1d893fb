using System;

namespace DRAREREX.BusinessLayer.Model
{
    public partial class RootCollection
    {
        /// <summary>
        /// The roots here are the gRPC ones, which have no domain of the older business layer's model.
        /// </summary>
        public garvito.ngp.BusinessLayer.IDomain MainDomain
        {
            get { throw new NotSupportedException("The older business layer's domain is not available in this build."); }
        }
    }
}
