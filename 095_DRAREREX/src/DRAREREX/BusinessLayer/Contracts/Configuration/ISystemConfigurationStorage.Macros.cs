using System;
using System.Collections.Generic;
using Norvivio.Bl.Logic;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public partial interface ISystemConfigurationStorage
    {
        /// <summary>
        /// Writes macros to the storage's domain as the older batch set-up commands do (111
        /// BatchMotionDetectorSetupCommand): update fills the dictionary, keyed by macro guid, with the macros to add.
        /// </summary>
        void SetMacros(Action<IDictionary<string, MacroConfig>> update);
    }
}
