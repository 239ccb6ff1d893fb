using System.Drawing;

namespace DRAREREX.Framework.UI.Utility
{
    /// <summary>
    /// Represents color gradient.
    /// </summary>
    [System.Serializable]
    public struct GradientColor
    {
        private Color _startColor;
        private Color _endColor;

        /// <summary>
        /// Creates instance of GradientColor.
        /// </summary>
        /// <param name="startColor">Beginning.</param>
        /// <param name="endColor">Ending.</param>
        public GradientColor(Color startColor, Color endColor)
        {
            _startColor = startColor;
            _endColor = endColor;
        }

        /// <summary>
        /// Begin of gradient.
        /// </summary>
        public Color StartColor
        {
            get { return _startColor; }
            set { _startColor = value; }
        }

        /// <summary>
        /// End of gradient.
        /// </summary>
        public Color EndColor
        {
            get { return _endColor; }
            set { _endColor = value; }
        }

        /// <summary>
        /// Gives human-readable representation of GradientColor object.
        /// </summary>
        public override string ToString()
        {
            // Each Color is printed through its own ToString.
            return $"StartColor - {StartColor}, EndColor - {EndColor}";
        }
    }
}
