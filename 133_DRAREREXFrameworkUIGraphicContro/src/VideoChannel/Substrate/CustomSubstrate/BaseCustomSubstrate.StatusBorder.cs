using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Substrate.CustomSubstrate
{
    /// <summary>
    /// The members the older substrates (AlertSubstrate, LiveSubstrate) and their renderer (003
    /// CustomSubstrateRenderer) read. The current substrates set no status border: the video channel
    /// draws it, so the renderer draws nothing for them.
    /// </summary>
    public abstract partial class BaseCustomSubstrate
    {
        /// <summary>
        /// Width of the shadow a board container draws at its left and bottom edges.
        /// </summary>
        public const int LEFT_BOTTOM_BOARD_SHADOW_WIDTH = 0;

        public StatusBorder StatusBorder { get; set; }

        /// <summary>
        /// The border is drawn around the whole substrate.
        /// </summary>
        public Rectangle BorderBounds
        {
            get { return ClientRectangle; }
        }

        public bool DrawBottomBorder { get; set; }

        /// <summary>
        /// The padding every substrate starts from, before its own insets.
        /// </summary>
        protected Padding DefaultPadding
        {
            get { return Padding.Empty; }
        }
    }
}
