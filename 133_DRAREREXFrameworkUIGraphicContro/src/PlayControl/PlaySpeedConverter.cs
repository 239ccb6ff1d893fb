/*
 * Formats a PlaySpeed as text with a multiplier suffix, an optional "1/" prefix and a leading
 * sign.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;

namespace DRAREREX.Framework.UI.GraphicControls.PlayControl
{
    public class PlaySpeedConverter : IPlaySpeedConverter
    {
        public string ToString(PlaySpeed playSpeed, bool invert = false)
        {
            double velocityRatio = playSpeed.VelocityRatio * (playSpeed.IsPositive ? 1 : -1);
            // The "0.#x" format keeps at most one decimal digit. For example, positive 1.5 with
            // invert true gives "1.5x", then "1/1.5x", then "+1/1.5x".
            string text = velocityRatio.ToString("0.#x");

            if (invert)
                text = "1/" + text;

            if (playSpeed.IsPositive)
                text = "+" + text;
            else
                text = "-" + text;

            return text;
        }
    }
}
