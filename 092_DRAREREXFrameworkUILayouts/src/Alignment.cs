/*
 * Stores a horizontal and a vertical text alignment as a pair that is read and written by
 * dimension index, and offers a few shared preset pairs.
 */
using System.Drawing;

namespace DRAREREX.Framework.UI.Layouts
{
    public class Alignment
    {
        private readonly StringAlignment[] _alignment;
        public Alignment(StringAlignment hAlign, StringAlignment vAlign = StringAlignment.Center)
        {
            // Index 0 holds the horizontal alignment and index 1 the vertical one; any other index
            // throws from the array.
            _alignment = new[] {hAlign, vAlign};
        }

        public StringAlignment this[int dimension]
        {
            get { return _alignment[dimension]; }
            set { _alignment[dimension] = value; }
        }

        /// <summary>
        /// The presets are shared instances, so writing through the indexer on one changes it for
        /// every holder.
        /// </summary>
        public static readonly Alignment CENTER = new Alignment(StringAlignment.Center, StringAlignment.Center);
        public static readonly Alignment LEFT_TOP = new Alignment(StringAlignment.Near, StringAlignment.Near);
        public static readonly Alignment LEFT = new Alignment(StringAlignment.Near, StringAlignment.Center);
        public static readonly Alignment RIGHT = new Alignment(StringAlignment.Far, StringAlignment.Center);
    }
}
