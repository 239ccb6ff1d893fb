namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Picker.PickerParts
{
    /// <summary>
    /// A numeric part of complex picker.
    /// </summary>
    public interface INumberPickerPart : IAbstractPickerPart<int>
    {
        /// <summary>
        /// Sets the minimum and maximum constraints of the value.
        /// </summary>
        /// <param name="minValue">The minimum value.</param>
        /// <param name="maxValue">The maximum value.</param>
        void SetMinMaxConstraints(int minValue, int maxValue);
    }
}
