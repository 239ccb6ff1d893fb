/*
 * Serializable skin settings for a track title: background image names for normal, selected and
 * frozen states, plus the label's top padding.
 */
namespace DRAREREX.Framework.UI.GraphicControls.Timeline
{
    using global::System;

    [Serializable]
    public class TrackTitleStyle
    {
        public String NormalBackgroundImage { get; set; }

        public String SelectedBackgroundImage { get; set; }

        public String FrozenBackgroundImage { get; set; }

        public String SelectedFrozenBackgroundImage { get; set; }

        /// <summary>
        /// TrackTitle uses this as the gap between the title's top edge and its label's top.
        /// </summary>
        public Int32 TopTextPadding { get; set; }
    }
}
