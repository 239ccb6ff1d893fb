/*
 * Animates Padding as four floats in the order Left, Top, Right, Bottom. Load reads them back in
 * the same order and rounds each one to int for the Padding constructor.
 */
using System.Windows.Forms;
using DRAREREX.Framework.Utility;


namespace DRAREREX.Framework.UI.Utility.ValueChangeAnimation
{
    public class ValueChangeAnimationPadding : ValueChangeAnimation<Padding>
    {
        protected override float[] Save(Padding value)
        {
            return new float[] { value.Left, value.Top, value.Right, value.Bottom };
        }

        protected override Padding Load(float[] data)
        {
            return new Padding(
                ((double)data[0]).Round(),
                ((double)data[1]).Round(),
                ((double)data[2]).Round(),
                ((double)data[3]).Round());
        }
    }
}
