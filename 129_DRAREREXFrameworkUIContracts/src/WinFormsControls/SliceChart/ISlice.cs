using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.SliceChart
{
    /// <summary>
    /// One slice of 053's SliceChart (e.g. an archive volume's share of a disk): its color and its percent of the whole.
    /// </summary>
    public interface ISlice
    {
        Color Color { get; }

        float Percent { get; }
    }
}
