/*
 * Animates an int as a one-element float array and converts each intermediate float back to int
 * with the Round extension.
 */
using DRAREREX.Framework.Utility;


namespace DRAREREX.Framework.UI.Utility.ValueChangeAnimation
{
    public class ValueChangeAnimationInt : ValueChangeAnimation<int>
    {
        protected override float[] Save(int value)
        {
            return new float[] { value };
        }

        protected override int Load(float[] data)
        {
            return ((double)data[0]).Round();
        }
    }
}
