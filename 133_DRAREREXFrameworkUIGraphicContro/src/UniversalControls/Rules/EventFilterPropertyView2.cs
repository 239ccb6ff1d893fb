/*
 * Behaves as EventFilterPropertyView but sets AddEndingCondition to true in its constructor.
 */
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM;
using garvito.ngp.BusinessLayer;
using garvito.ngp.Common;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class EventFilterPropertyView2 : EventFilterPropertyView
    {
        public EventFilterPropertyView2()
        {
            AddEndingCondition = true;
        }
    }
}
