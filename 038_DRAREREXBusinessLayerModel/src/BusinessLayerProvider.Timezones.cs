using System;
using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.BusinessLayer.Model
{
    public partial class BusinessLayerProvider
    {
        /// <summary>
        /// The gRPC roots keep no older domain (as <see cref="Domain"/>), so there is no older time zone manager.
        /// </summary>
        public ITimezoneManager TimezoneManager => throw new NotSupportedException();
    }
}
