using System;
using DRAREREX.Framework.UI.Contracts.Factories;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;

namespace DRAREREX.Framework.UI.GraphicControls.Slider.UniversalSlider
{
    /// <summary>
    /// Universal slider style.
    /// </summary>
    [Serializable]
    public class UniversalSliderStyle
    {
        #region Constructor
        
        /// <summary>
        /// Constructor.
        /// </summary>
        public UniversalSliderStyle()
        {

        }
        #endregion
        #region Properties

        /// <summary>
        /// Control's button size.
        /// </summary>
        public Size ControlButtonSize
        {
            get;
            set;
        }

        /// <summary>
        /// Control's button offset from the beginning of slider's image (can be negative).
        /// </summary>
        public int ControlButtonOffset
        {
            get;
            set;
        }

        /// <summary>
        /// Control's button style <see cref="ISimpleButtonStyle"/>.
        /// </summary>
        public ISimpleButtonStyle ControlButtonStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Slider's image size.
        /// </summary>
        public Size SliderImageSize
        {
            get;
            set;
        }

        /// <summary>
        /// Slider's work part offset.
        /// If equals to zero, offset is calculated automatically.
        /// </summary>
        public int SliderWorkPartOffset
        {
            get;
            set;
        }

        /// <summary>
        /// Slider work part width.
        /// </summary>
        public int SliderWorkPartWidth
        {
            get;
            set;
        }

        /// <summary>
        /// Slider's image (when null - no image loaded).
        /// </summary>
        public string SliderImage
        {
            get;
            set;
        }

        /// <summary>
        /// Defines whether slider is vertical or horizontal (default is horizontal).
        /// </summary>
        public bool IsVertical
        {
            get;
            set;
        }

        #endregion
    }
}
