/*
 * Holds an async delegate that yields tree item descriptions.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class TelemetryDataSource
    {
        public Func<Task<IEnumerable<TreeItemDescription>>> SelectAsync;
    }
}
