namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Picker.PickerParts
{
    using DRAREREX.Framework.Utility;

    /// <summary>
    /// A part of complex picker (no NumberTextBox part).
    /// </summary>
    public interface IAbstractPickerPart<T> : IGraphicControl
    {
        /// <summary>
        /// Gets or sets the value container.
        /// </summary>
        /// <value>
        /// The value container.
        /// </value>
        ValueContainer<T> ValueContainer { get; set; }

        /// <summary>
        /// Sets the height of the buttons.
        /// </summary>
        /// <param name="height">The height.</param>
        void SetButtonsHeight(int height);
    }
}
