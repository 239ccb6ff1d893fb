/*
 * EventFilterPropertyView variant whose constructor turns on AddDeviceFromCondition.
 */
namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class EventFilterWithDeviceFromConditionPropertyView : EventFilterPropertyView
    {
        public EventFilterWithDeviceFromConditionPropertyView()
        {
            AddDeviceFromCondition = true;
        }
    }
}
