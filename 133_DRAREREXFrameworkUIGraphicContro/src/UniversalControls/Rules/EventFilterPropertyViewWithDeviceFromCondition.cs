/*
 * An event filter property view that differs from its base only in setting AddDeviceFromCondition
 * at construction.
 */
namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class EventFilterPropertyViewWithDeviceFromCondition : EventFilterPropertyView
    {
        public EventFilterPropertyViewWithDeviceFromCondition()
            : base()
        {
            AddDeviceFromCondition = true;
        }
    }
}
