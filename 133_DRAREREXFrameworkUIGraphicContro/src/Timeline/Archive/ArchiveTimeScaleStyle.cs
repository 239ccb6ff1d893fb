using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Archive;

namespace DRAREREX.Framework.UI.GraphicControls.Timeline.Archive
{
    /// <summary>
    /// Style of SelectedTimeScale control
    /// </summary>
    [Serializable]
    public class ArchiveTimeScaleStyle : IArchiveTimeScaleStyle
    {
        #region IColored Members

        /// <summary>
        /// Icon of the day
        /// </summary>
        public Bitmap DayIcon { get; set; }

        /// <summary>
        /// Background image of the night
        /// </summary>
        public Bitmap NightBackgroundImage { get; set; }

        /// <summary>
        /// Icon of the night
        /// </summary>
        public Bitmap NightIcon { get; set; }

        /// <summary>
        /// Background image of the day
        /// </summary>
        public Bitmap DayBackgroundImage { get; set; }
        /// <summary>
        /// Font params of the time point captions
        /// </summary>
        public DRAREREX.Framework.UI.Utility.Theme.ThemeColoredFont TimePointFontParams { get; set; }

        /// <summary>
        /// Top offset of the scale title in pixels
        /// </summary>
        public int ScaleTitleTopOffset { get; set; }
        /// <summary>
        /// Height of the scale title in pixels
        /// </summary>
        public int ScaleTitleHeight { get; set; }

        /// <summary>
        /// Цвет, используемый для закрашивания участка выбранного времени
        /// и подложки активной новинки
        /// </summary>
        public Color TimePointsColor { get; set; }

        #endregion
    }
}
