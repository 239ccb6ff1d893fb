namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Groups
{
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Container;
    using DRAREREX.Framework.Utility;

    /// <summary>
    /// a collection of elements <see cref="IToggleButton"/>, which are grouped in such way,
    /// that only one of the buttons can be pressed at same time.
    /// </summary>
    public interface IToggleButtonGroup : IVerticalContainer
    {
        /// <summary>
        /// Occurs when the selected member has been change.
        /// </summary>
        event DataEventHandler<IToggleButton> SelectedChanged;
        /// <summary>
        /// Occurs when the selected tag has been change.
        /// </summary>
        event DataEventHandler<object> SelectedTagChanged;
        /// <summary>
        /// Gets or sets the control that is currently pressed.
        /// </summary>
        IToggleButton Selected { get; set; }
        /// <summary>
        /// Gets or sets the user data, that associated with current control.
        /// </summary>
        object SelectedTag { get; set; }
        
    }
}
