/*
 * Declares a dialog whose Bind call links it to a sequence of layout shares and an array of time
 * zones of the aliased type.
 */
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;

using System.Collections.Generic;

using TimeZone = Norvivio.Bl.Tz.TimeZone;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ShareLayoutDialog
{
    public interface IShareLayoutDialog : IDialog
    {
        /// <summary>
        /// Связывает данный контрол с моделью
        /// </summary>
        void Bind(IEnumerable<ILayoutShare> layoutShares, TimeZone[] timeZones);
    }
}
