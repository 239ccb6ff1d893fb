/*
 * EventFilterPropertyView variant whose constructor turns on AddEndingCondition.
 */
namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class EventFilterWithEndingConditionPropertyView : EventFilterPropertyView
    {
        public EventFilterWithEndingConditionPropertyView()
        {
            AddEndingCondition = true;
        }
    }
}
