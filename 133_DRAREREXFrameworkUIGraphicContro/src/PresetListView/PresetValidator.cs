/*
 * Accepts preset id text only when it parses as an integer inside an inclusive range set by
 * SetValidationParameters. Before that call both bounds are 0, so only 0 passes.
 */
using System;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PresetListView;

namespace DRAREREX.Framework.UI.GraphicControls.PresetListView
{
    public class PresetValidator : IValidation
    {
        private int _minPresetNumber;
        private int _maxPresetNumber;

        public void SetValidationParameters(int minPresetNumber, int maxPresetNumber)
        {
            // The minimum must lie within 0 to max inclusive; for example, (1, 99) is accepted.
            _minPresetNumber = Guard.ArgumentInRangeInclusive(minPresetNumber, "", 0, maxPresetNumber);
            _maxPresetNumber = maxPresetNumber;
        }

        public bool IsPresetIdValid(string presetId)
        {
            // Non-numeric or overflowing text throws inside the try and counts as invalid: "12"
            // with range 1–99 is valid, and "abc" is not.
            try
            {
                var value = Convert.ToInt32(presetId);
                return value >= _minPresetNumber && value <= _maxPresetNumber;
            }
            catch(Exception)
            {
                return false;
            }
        }
    }
}
