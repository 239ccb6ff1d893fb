using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ColorProgressBar
{
    /// <summary>
    /// Progress bar as its drawer sees it: the whole control area and the part filled by the value.
    /// </summary>
    public interface IColorProgressBar
    {
        Rectangle GetProgressArea();

        Rectangle GetControlArea();
    }
}
