namespace DRAREREX.Framework.UI.Layouts.Springs
{
    /// <summary>
    /// Sums the values of two springs.
    /// </summary>
    public class SumSpring : CompoundSpring
    {
        public SumSpring(Spring spring1, Spring spring2)
            : base(spring1, spring2) { }

        protected override int Op(int value1, int value2)
        {
            return value1 + value2;
        }

        /// <summary>
        /// The base class stores the value first, and both children are set from that stored value.
        /// </summary>
        protected override void SetNonClearValue(int value)
        {
            base.SetNonClearValue(value);

            // Since sum spring is used to hold size of widget, 
            // then codr of setter then propagate setted value into child nodes.
            Spring1.SetStrain(GetStrain());
            // The second child gets whatever the first child does not take, so the two always add
            // up to the value set here. For example, with 100 set and the first child at 30, the
            // second is set to 70.
            Spring2.SetValue(Value - Spring1.GetValue());
        }

    }
}
