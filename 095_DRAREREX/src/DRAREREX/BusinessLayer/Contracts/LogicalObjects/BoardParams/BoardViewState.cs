using System;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams
{
    /// <summary>
    /// What a board cell shows; numbers are fixed for stored layouts.
    /// </summary>
    [Serializable]
    public enum BoardViewState
    {
        /// <summary>
        /// Explicit values so saved settings keep their meaning if members move.
        /// </summary>
        ImageOnly   = 0,
        TextOnly    = 1,
        ImageAndText = 2,
        /// <summary>
        /// Shows move controls instead of content.
        /// </summary>
        MoveButtons = 3,
        // The board container's and scroll board's names for the same views (034 BoardContainer, ScrollBoard).
        Text = TextOnly,
        TextAndImage = ImageAndText,
        Image = ImageOnly,
        SmallView = TextOnly,
        MediumView = ImageAndText,
        ImageView = ImageOnly,
        // older contract's names, for their callers (034 BoardContainer, BaseBoard; 119 EventBoardController)
        Off = 4,
        Minimized = 5,
        Maximized = 6,
        Full = 7,
        // older contract's name, for its callers (034 AlarmBoard: the alarm board's one view)
        Standard = 8,
        // The side toolbar's name (046 FormExtenders/SideToolbarExtender) for its narrow event board, which
        // its older copy (046 SideToolbarExtender) calls Small: the small view
        LiveVideoMode = TextOnly,
        // The alarm board editor's name (034 AlarmBoardEditor) for the alarm board's one view
        AlarmExplorer = Standard,
        // older contract's name, for its callers (034 MessageBoard: the message board's preview of the event's video)
        PreviewMode = 9
    }
}
