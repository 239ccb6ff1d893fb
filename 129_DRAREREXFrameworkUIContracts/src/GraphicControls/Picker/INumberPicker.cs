/*
 * Integer picker whose range is set through SetMinMaxConstraints.
 */
namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Picker
{
    public interface INumberPicker : IAbstractPicker<int>
    {
        void SetMinMaxConstraints(int minValue, int maxValue);
    }
}
