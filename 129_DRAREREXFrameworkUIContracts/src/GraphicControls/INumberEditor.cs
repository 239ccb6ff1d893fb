using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls
{
    /// <summary>
    /// A titled number picker (133's NumberEditor).
    /// </summary>
    public interface INumberEditor : IWidget
    {
        string Text { get; set; }

        int Number { get; set; }

        void SetMinMaxConstraints(int minValue, int maxValue);
    }
}
