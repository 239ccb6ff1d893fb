using System;
using System.Collections.Generic;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.AlertSelector;

namespace DRAREREX.System.Video.Contracts.Controls.AlertCache
{
    /// <summary>
    /// What the older alert panel controllers (119 BaseAlertPanelController) ask of an alert cache.
    /// </summary>
    public partial interface IBaseAlertCache
    {
        /// <summary>
        /// The connection to the cameras of the alerts given was broken (First true) or made again (First false).
        /// </summary>
        event DataEventHandler<Pair<bool, IEnumerable<Guid>>> ConnectionBroken;

        /// <summary>
        /// The information of the cached alert of this id.
        /// </summary>
        IAlertInfo CreateAlertInfo(Guid alertId);
    }
}
