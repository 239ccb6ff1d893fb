using System;
using System.Collections.Generic;
using System.Linq;
using Norvivio.Bl.Logic;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.NGP
{
    public partial class SystemConfigurationStorage
    {
        /// <summary>
        /// The macros update gives are added to the domain's logic service in one request; none is sent when it gives
        /// none.
        /// </summary>
        public void SetMacros(Action<IDictionary<string, MacroConfig>> update)
        {
            var macros = new Dictionary<string, MacroConfig>();
            update(macros);
            if (macros.Count > 0)
                CallHelper.RunSynchronously(() => _root.DomainService.AddMacrosAsync(macros.Values.ToList()));
        }
    }
}
