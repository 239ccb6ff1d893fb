namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ToolTipControl
{
    /// <summary>
    /// Image names that make up a tool tip frame: a title and a text background, a separator
    /// between them, four corners and four sides of the border, and a default inner image. Each
    /// property is only read here, so a style is fixed once built and a caller cannot swap single
    /// images.
    /// </summary>
    public interface IToolTipControlStyle
    {
        /// <summary>
        /// Background image title.
        /// </summary>
        string BackgroundTitleImage { get; }

        /// <summary>
        /// Background image text.
        /// </summary>
        string BackgroundTextImage { get; }

        /// <summary>
        /// Separator image text.
        /// </summary>
        string SeparatorImage { get; }

        /// <summary>
        /// Border image top left.
        /// </summary>
        string TopLeftCorner { get; }

        /// <summary>
        /// Border image top.
        /// </summary>
        string TopSide { get; }

        /// <summary>
        /// Border image top right.
        /// </summary>
        string TopRightCorner { get; }

        /// <summary>
        /// Border image right.
        /// </summary>
        string RightSide { get; }

        /// <summary>
        /// Border image lowest right.
        /// </summary>
        string BottomRightCorner { get; }

        /// <summary>
        /// Border image down.
        /// </summary>
        string BottomSide { get; }

        /// <summary>
        /// Border image down left.
        /// </summary>
        string BottomLeftCorner { get; }

        /// <summary>
        /// Border image left.
        /// </summary>
        string LeftSide { get; }
        
        /// <summary>
        /// Default internal image.
        /// </summary>
        string BackgroundImageInternal { get; }
    }
}
