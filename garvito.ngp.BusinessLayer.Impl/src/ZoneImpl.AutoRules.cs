using System;
using System.Collections.Generic;
using garvito.ngp.BusinessLayer.Global;

namespace garvito.ngp.BusinessLayer.Impl
{
    internal partial class ZoneImpl
    {
        /// <summary>
        /// The CORBA zone serves no automatic rules to the client.
        /// </summary>
        public IDictionary<Timezone, DetectorAutoRules> AutoRules
        {
            get { throw new NotSupportedException(); }
        }
    }
}
