/*
 * Checks preset id strings against a configured minimum and maximum preset number.
 */
namespace DRAREREX.Framework.UI.Contracts.GraphicControls.PresetListView
{
    public interface IValidation
    {
        void SetValidationParameters(int minPresetNumber, int maxPresetNumber);
        bool IsPresetIdValid(string presetId);
    }
}
