using System;
using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.BusinessLayer.Model
{
    public partial class BusinessLayerProvider
    {
        /// <summary>
        /// The provider works over the gRPC root collection, whose domain collections tell their changes themselves;
        /// the older (CORBA) collection observer is not made here.
        /// </summary>
        public IComponentCollectionChangedObserver ComponentCollectionChangedObserver => throw new NotSupportedException();
    }
}
