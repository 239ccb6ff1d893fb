/*
 * Provides an integer picker that holds a single number part. The part is either supplied to the
 * constructor or created from the factory on the first skin application, and is then added to the
 * picker layout once. Min and max values passed to the constructor are used only when the default
 * part is built.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Picker;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Picker.PickerParts;

namespace DRAREREX.Framework.UI.GraphicControls.Picker
{
    public class NumberPicker : AbstractPicker<int>, INumberPicker
    {
        public const string NUMBER_PICKER_SKIN_ID = "{CF18DA72-4D7F-4400-91FC-B040E8F396ED}";
        public const string NUMBER_PICKER_INCREASE_BUTTON_SKIN_ID = "{2A906365-BB82-4B28-AB1D-4D0DC2E06934}";
        public const string NUMBER_PICKER_DECREASE_BUTTON_SKIN_ID = "{CE79B6D4-8D3A-4946-ABB1-793427363C9B}";
        public const string NUMBER_PICKER_VALUE_LABEL_SKIN_ID = "{F24438B9-A5A3-4DA2-8FCA-2CEB12A71771}";

        private readonly int _minValue;
        private readonly int _maxValue;

        private INumberPickerPart _pickerPart;

        public NumberPicker(int initialValue, int minValue, int maxValue, string skinId,
            IGraphicControlRenderer controlRenderer, IGraphicControlsFactory controlsFactory)
            : base(initialValue, skinId, controlRenderer, controlsFactory)
        {
            // These bounds are read only by createDefaultNumberPickerPart. SetMinMaxConstraints
            // does not update them.
            _minValue = minValue;
            _maxValue = maxValue;
        }

        public NumberPicker(int initialValue, int minValue, int maxValue, string skinId,
            IGraphicControlRenderer controlRenderer, IGraphicControlsFactory controlsFactory, INumberPickerPart pickerPart)
            : this(initialValue, minValue, maxValue, skinId, controlRenderer, controlsFactory)
        {
            // A supplied part replaces the default one, so the constructor's min and max values
            // are not used for it.
            _pickerPart = pickerPart.ArgumentNotNull("pickerPart");
        }
        
        public void SetMinMaxConstraints(int minValue, int maxValue)
        {
            // Before a part exists (first constructor, no skin applied yet), this call does
            // nothing, and the new bounds are not kept.
            if (_pickerPart != null)
            {
                _pickerPart.SetMinMaxConstraints(minValue, maxValue);
            }
        }

        /// <summary>
        /// This width is passed to AddPickerPart when the part is first added, so it must be set
        /// before the first skin application.
        /// </summary>
        public int NumberPickerWidth { get; set; }

        protected override void OnSkinApplied()
        {
            if (_pickerPart == null)
            {
                createDefaultNumberPickerPart();
            }

            // The Contains check keeps repeated skin applications from adding the same part again,
            // along with another splitter and more width.
            if (!Controls.Contains(_pickerPart))
            {
                AddPickerPart(_pickerPart, NumberPickerWidth);
            }
            
            // The base call runs after the part is added, so its buttons-height pass also reaches
            // the new part.
            base.OnSkinApplied();
        }

        private void createDefaultNumberPickerPart()
        { 
            _pickerPart = ControlsFactory.CreateNumberPickerPart(ValueContainer, _minValue, _maxValue, string.Empty);
        }
    }
}
