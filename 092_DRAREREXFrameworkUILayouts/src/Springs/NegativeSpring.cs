/*
 * Mirrors a wrapped spring around zero; Spring.Difference uses it to subtract one spring from
 * another.
 */
namespace DRAREREX.Framework.UI.Layouts.Springs
{
    public class NegativeSpring : Spring
    {
        private readonly Spring _spring;

        public NegativeSpring(Spring spring)
        {
            _spring = spring;
        }

        /// <summary>
        /// Negation reverses order, so the minimum comes from the child's maximum: a child range of
        /// 10 to 50 becomes -50 to -10.
        /// </summary>
        public override int GetMinimumValue()
        {
            return -_spring.GetMaximumValue();
        }

        public override int GetPreferredValue()
        {
            return -_spring.GetPreferredValue();
        }

        public override int GetMaximumValue()
        {
            return -_spring.GetMinimumValue();
        }

        public override int GetValue()
        {
            return -_spring.GetValue();
        }

        public override void SetValue(int value)
        {
            // Setting 30 here sets the child to -30.
            _spring.SetValue(-value);
        }

        public override bool IsCyclic(SpringLayout layout)
        {
            return _spring.IsCyclic(layout);
        }
    }
}
