/*
 * Mask filter that matches true items and turns each one to false.
 */
namespace DRAREREX.Framework.Utility.Geometry
{
	internal class EraseInnerMaskFilter : IMaskFilter
	{
		public bool Check(bool maskItem)
		{
			return maskItem;
		}

		public bool Apply(bool maskItem)
		{
			return false;
		}
	}
}
