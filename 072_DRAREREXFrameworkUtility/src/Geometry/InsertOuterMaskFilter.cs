/*
 * Mask filter that matches false items and turns each one to true; both members are virtual.
 */
namespace DRAREREX.Framework.Utility.Geometry
{
    internal class InsertOuterMaskFilter : IMaskFilter
    {
        public virtual bool Check(bool maskItem)
        {
            return !maskItem;
        }

        public virtual bool Apply(bool maskItem)
        {
            return true;
        }
    }
}
