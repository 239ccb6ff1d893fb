/*
 * An event filter property view that differs from its base only in setting AddEndingCondition at
 * construction.
 */
namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class EventFilterPropertyViewWithEndingCondition : EventFilterPropertyView
    {
        public EventFilterPropertyViewWithEndingCondition()
            : base()
        {
            AddEndingCondition = true;
        }
    }
}
