/*
 * Formats a PlaySpeed as text, with an optional invert flag.
 */
namespace DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl
{
    public interface IPlaySpeedConverter
    {
        string ToString(PlaySpeed playSpeed, bool invert=false);
    }
}
