using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Picker.PickerParts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.Picker.PickerParts
{
    /// <summary>
    /// Represents number picker part.
    /// </summary>
    public class NumberPickerPart : AbstractPickerPart<int>, INumberPickerPart
    {
        /// <summary>
        /// Both bounds are inclusive. With the default 0..0 range, the only allowed value is 0.
        /// </summary>
        private int _minValue;
        private int _maxValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:DRAREREX.Framework.UI.GraphicControls.Picker.PickerParts.NumberPickerPart"/> class.
        /// </summary>
        /// <param name="skinId">Skin identifier.</param>
        /// <param name="controlRenderer">Control renderer.</param>
        /// <param name="controlsFactory">Controls factory.</param>
        /// <param name="valueContainer">Value container.</param>
        public NumberPickerPart(string skinId, IGraphicControlRenderer controlRenderer, IGraphicControlsFactory controlsFactory, ValueContainer<int> valueContainer) : this(valueContainer, 0, 0, skinId, controlRenderer, controlsFactory)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:DRAREREX.Framework.UI.GraphicControls.Picker.PickerParts.NumberPickerPart"/> class.
        /// </summary>
        /// <param name="valueContainer">Value container.</param>
        /// <param name="skinId">Skin identifier.</param>
        /// <param name="controlRenderer">Control renderer.</param>
        /// <param name="controlsFactory">Controls factory.</param>
        /// <param name="increaseButton">Increase button.</param>
        /// <param name="decreaseButton">Decrease button.</param>
        /// <param name="valueLabel">Value label.</param>
        public NumberPickerPart(ValueContainer<int> valueContainer, string skinId, IGraphicControlRenderer controlRenderer, IGraphicControlsFactory controlsFactory, ICompositeBackgroundButton increaseButton, ICompositeBackgroundButton decreaseButton, ILabel valueLabel) : base(valueContainer, skinId, controlRenderer, controlsFactory, increaseButton, decreaseButton, valueLabel)
        {
            // The buttons here are supplied by the caller. The range starts at 0..0, so any
            // initial value is clamped to 0 until SetMinMaxConstraints widens it.
            _minValue = 0;
            _maxValue = 0;
            // Clamps a value that is already out of range when the part is created. Writing to the
            // container raises ValueChanged.
            checkValue(ValueContainer.Value);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:DRAREREX.Framework.UI.GraphicControls.Picker.PickerParts.NumberPickerPart"/> class.
        /// </summary>
        /// <param name="valueContainer">Value container.</param>
        /// <param name="minValue">Minimum value.</param>
        /// <param name="maxValue">Max value.</param>
        /// <param name="skinId">Skin identifier.</param>
        /// <param name="controlRenderer">Control renderer.</param>
        /// <param name="controlsFactory">Controls factory.</param>
        public NumberPickerPart(ValueContainer<int> valueContainer, int minValue, int maxValue, string skinId, IGraphicControlRenderer controlRenderer, IGraphicControlsFactory controlsFactory) : base(valueContainer, skinId, controlRenderer, controlsFactory)
        {
            _minValue = minValue;
            _maxValue = maxValue;
            checkValue(ValueContainer.Value);
        }

        /// <summary>
        /// Sets value range MinValue - maxValue
        /// </summary>
        /// <param name="minValue">Minimum value</param>
        /// <param name="maxValue">Maximum value</param>
        public void SetMinMaxConstraints(int minValue, int maxValue)
        {
            _minValue = minValue;
            _maxValue = maxValue;
            // Re-clamps immediately. Narrowing the range from 0..59 to 0..23 while the value is 40
            // sets it to 23.
            checkValue(ValueContainer.Value);
        }

        /// <summary>
        /// Called when need to increase value
        /// </summary>
        protected override void IncreaseValue()
        {
            // Stops at the maximum without wrapping. Because the test is Value + 1 > max, a
            // maximum of int.MaxValue overflows to a negative number and allows the increment.
            if (ValueContainer.Value + 1 > _maxValue)
            {
                return;
            }
            ValueContainer.Value++;
        }

        /// <summary>
        /// Called when need to decrease value
        /// </summary>
        protected override void DecreaseValue()
        {
            // Stops at the minimum without wrapping. With a minimum of int.MinValue, Value - 1
            // overflows to a positive number.
            if (ValueContainer.Value - 1 < _minValue)
            {
                return;
            }
            ValueContainer.Value--;
        }

        /// <summary>
        /// Gets the string value representation.
        /// </summary>
        /// <returns>String representation of the current value</returns>
        protected override string GetStringValue()
        {
            // No padding is applied here; DIGIT_FORMAT is not used by this part.
            return ValueContainer.Value.ToString();
        }

        private void checkValue(int newValue)
        {
            // If min is greater than max, values below min become min, so min wins.
            if (newValue < _minValue)
            {
                ValueContainer.Value = _minValue;
            }
            else if (newValue > _maxValue)
            {
                ValueContainer.Value = _maxValue;
            }
        }
    }
}
