#region << Using >>

using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.GraphicControls.Label;

#endregion

namespace DRAREREX.Framework.UI.GraphicControls.Button
{
    /// <summary>
    /// Represents the style of <see cref="ISimpleButton"/>
    /// </summary>
    [Serializable]
    public class SimpleButtonStyle : ISimpleButtonStyle
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of the <see cref="SimpleButtonStyle"/> class
        /// </summary>
        public SimpleButtonStyle()
        {
            BackgroundAlpha = new ControlStateStyleAlpha();
            ShowFocusCues = false;
            TextAlign = ContentAlignment.MiddleCenter;
            TextMargin = new Padding();
            Margin = new Padding();
        }

        /// <summary>
        /// Creates a new instance of the <see cref="SimpleButtonStyle"/> class
        /// </summary>
        /// <param name="other">The <see cref="ISimpleButtonStyle"/> to copy the values from. Cannot be <c>null</c>.</param>
        /// <exception cref="ArgumentNullException">Throws when the <paramref name="other"/> argument is null</exception>
        public SimpleButtonStyle(ISimpleButtonStyle other)
        {
            // A null source throws ArgumentNullException before any field is copied.
            Guard.ArgumentNotNull(other, "other");

            // BackgroundAlpha and the two Padding values are assigned directly rather than
            // rebuilt, so the copy does not call Clone on them the way it does for the label
            // styles.
            BackgroundAlpha = other.BackgroundAlpha;
            ShowFocusCues = other.ShowFocusCues;
            TextAlign = other.TextAlign;
            TextMargin = other.TextMargin;

            // The label styles are cloned, and then the setter wraps each one in a new LabelStyle.
            // A null source style stays null, so the copy never shares a label style with the
            // original.
            NormalLabelStyle = other.NormalLabelStyle?.Clone();
            HoveredLabelStyle = other.HoveredLabelStyle?.Clone();
            PressedLabelStyle = other.PressedLabelStyle?.Clone();
            DisabledLabelStyle = other.DisabledLabelStyle?.Clone();

            // The image properties are strings, so a plain assignment is enough. A null value
            // means no image for that state.
            CheckedHoveredBackgroundImage = other.CheckedHoveredBackgroundImage;
            CheckedBackgroundImage = other.CheckedBackgroundImage;
            DisabledBackgroundImage = other.DisabledBackgroundImage;
            HoveredBackgroundImage = other.HoveredBackgroundImage;
            PressedBackgroundImage = other.PressedBackgroundImage;
            NormalBackgroundImage = other.NormalBackgroundImage;
            Margin = other.Margin;
        }

        #endregion

        #region << ISimpleButtonStyle >>

        /// <summary>
        /// Gets or sets the normal state background image.
        /// </summary>
        /// <returns>The normal state background image. If not specified returns <c>null</c>.</returns>
        public string NormalBackgroundImage { get; set; }

        /// <summary>
        /// Gets or sets the background image of the image in the pressed state.
        /// </summary>
        /// <returns>The background image for the pressed state. If not specified returns <c>null</c>.</returns>
        public string PressedBackgroundImage { get; set; }

        /// <summary>
        /// Gets or sets the background image of the image in the hover state.
        /// </summary>
        /// <returns>The background image for the hover state. If not specified returns <c>null</c>.</returns>        
        public string HoveredBackgroundImage { get; set; }

        /// <summary>
        /// Gets or sets the background image of the image in the disable state.
        /// </summary>
        /// <returns>The background image for the disabled state. If not specified returns <c>null</c>.</returns>
        public string DisabledBackgroundImage { get; set; }

        /// <summary>
        /// Gets or sets the background image of the image in the check state.
        /// </summary>
        /// <returns>The background image for the check state. If not specified returns <c>null</c>.</returns>
        public string CheckedBackgroundImage { get; set; }

        /// <summary>
        /// Gets or sets the background image of the image in the checked hover state.
        /// </summary>
        /// <returns>The background image for the checked hover state. If not specified returns <c>null</c>.</returns>
        public string CheckedHoveredBackgroundImage { get; set; }

        /// <summary>
        /// Alpha value of control background for different states
        /// </summary>
        public ControlStateStyleAlpha BackgroundAlpha { get; set; }

        /// <summary>
        /// Gets or sets a value specifying whether to draw focus visual indicators for the control.
        /// </summary>
        /// <returns>Returns true if control should show focus indicators; otherwise returns false.</returns>
        public bool ShowFocusCues { get; set; }

        /// <summary>
        /// Gets or sets the text aligning of the button.
        /// </summary>
        /// <returns>The <see cref="ContentAlignment"/> enumeration containing information about the text aligning of the Button control. The default value is <see cref="ContentAlignment.MiddleCenter"/>.</returns>
        public ContentAlignment TextAlign { get; set; }

        /// <summary>
        /// Defines the label style in normal state.
        /// </summary>
        /// <returns><see cref="ILabelStyle"/></returns>
        public ILabelStyle NormalLabelStyle
        {
            get { return _normalLabelStyle; }
            // Every assignment stores a new LabelStyle built from the given value, so changes made
            // later to the caller's object do not reach this style. Assigning null clears the
            // style.
            set { _normalLabelStyle = value != null ? new LabelStyle(value) : null; }
        }
#pragma warning disable S1450
        private ILabelStyle _normalLabelStyle;

        /// <summary>
        /// Defines the label style in hovered state.
        /// </summary>
        /// <returns><see cref="ILabelStyle"/></returns>
        public ILabelStyle HoveredLabelStyle
        {
            get { return _hoveredLabelStyle; }
            set { _hoveredLabelStyle = value != null ? new LabelStyle(value) : null; }
        }
        private ILabelStyle _hoveredLabelStyle;

        /// <summary>
        /// Defines the label style in pressed state.
        /// </summary>
        /// <returns><see cref="ILabelStyle"/></returns>
        public ILabelStyle PressedLabelStyle
        {
            get { return _pressedLabelStyle; }
            set { _pressedLabelStyle = value != null ? new LabelStyle(value) : null; }
        }
        private ILabelStyle _pressedLabelStyle;

        /// <summary>
        /// Defines the label style in disabled state.
        /// </summary>
        /// <returns><see cref="ILabelStyle"/></returns>
        public ILabelStyle DisabledLabelStyle
        {
            get { return _disabledLabelStyle; }
            set { _disabledLabelStyle = value != null ? new LabelStyle(value) : null; }
        }
        private ILabelStyle _disabledLabelStyle;

        /// <summary>
        /// Defines text margin
        /// </summary>
        /// <returns><see cref="Padding"/></returns>
        public Padding TextMargin { get; set; }

        /// <summary>
        /// Defines button margin
        /// </summary>
        public Padding Margin { get; set; }

        /// <summary>
        /// Creates a new <see cref="ISimpleButtonStyle"/> that is a copy of the current instance.
        /// </summary>
        /// <returns>A new <see cref="ISimpleButtonStyle"/> that is a copy of this instance.</returns>
        public ISimpleButtonStyle Clone()
        {
            // The copy goes through the copy constructor, so Clone follows the same rules: new
            // label style instances, and all other members assigned straight from this instance.
            return new SimpleButtonStyle(this);
        }
#pragma warning restore S1450
        #endregion
    }
}
