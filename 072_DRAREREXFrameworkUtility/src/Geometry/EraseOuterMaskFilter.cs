/*
 * Mask filter that matches false items; since Apply also returns false, a matched item keeps its
 * value.
 */
namespace DRAREREX.Framework.Utility.Geometry
{
    internal class EraseOuterMaskFilter : IMaskFilter
    {
        public virtual bool Check(bool maskItem)
        {
            return !maskItem;
        }

        public virtual bool Apply(bool maskItem)
        {
            return false;
        }
    }
}
