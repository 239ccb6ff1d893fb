/*
 * Holds the serializable appearance and configuration of the play control. WithoutButtonState
 * reads SliderImageSize and the number of entries in PlaySpeedValueList to space the play button's
 * positions. TimeCompressorPlayControlState uses PlayButtonStyle as its normal play button style.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.UI.GraphicControls.Button;

namespace DRAREREX.Framework.UI.GraphicControls.PlayControl
{
    [Serializable]
    public class PlayControlStyle
    {
        public int OffsetIncrementX { get; set; }
        public int OffsetIncrementY { get; set; }

        public int OffsetDecrementX { get; set; }
        public int OffsetDecrementY { get; set; }

        public Size ButtonSize { get; set; }
        public Size PlayButtonSize { get; set; }
        public Size SliderImageSize { get; set; }
        public Size IncrementImageSize { get; set; }
        public Size DecrementImageSize { get; set; }
        /// <summary>
        /// Each entry becomes one slider position in WithoutButtonState.InitPlayButtonPositions,
        /// which needs at least two entries.
        /// </summary>
        public IList<PlaySpeed> PlaySpeedValueList { get; set; }
        public int PlayIndex { get; set; }
        public int PositiveIndex { get; set; }

        public SimpleButtonStyle PauseButtonStyle { get; set; }
        public SimpleButtonStyle PlayButtonStyle { get; set; }
        public SimpleButtonStyle ReverseButtonStyle { get; set; }
    }
}
