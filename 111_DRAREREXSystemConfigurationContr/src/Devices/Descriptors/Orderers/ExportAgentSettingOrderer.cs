/*
 * Orders export agent settings with UserName at 0 and UserPassword at 1; every other name gets -1
 * because the base flag is false.
 */
using System.Collections.Generic;

namespace DRAREREX.System.Configuration.Controllers.Devices.Descriptors.Orderers
{
    internal class ExportAgentSettingOrderer : BaseSettingOrderer
    {
        public ExportAgentSettingOrderer()
            :base(false)
        {
        }

        #region Overrides of BaseSettingOrderer
        protected override Dictionary<string, int> CreateOrdererDictionary()
        {
            return new Dictionary<string, int>()
                   {
                       {"UserName", 0},
                       {"UserPassword", 1}
                   };
        }
        #endregion
    }
}
