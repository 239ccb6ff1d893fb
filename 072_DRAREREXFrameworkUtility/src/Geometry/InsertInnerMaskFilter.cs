/*
 * Mask filter that matches true items; since Apply also returns true, a matched item keeps its
 * value.
 */
namespace DRAREREX.Framework.Utility.Geometry
{
    internal class InsertInnerMaskFilter : IMaskFilter
    {
        public virtual bool Check(bool maskItem)
        {
            return maskItem;
        }

        public virtual bool Apply(bool maskItem)
        {
            return true;
        }
    }
}
