/*
 * Parameter view with a single integer picker; SetMinMaxConstraints takes its lower and upper
 * bound, and ValueChanged sits beside PickerValue.
 */
using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.MomentQuest.ParameterView
{
    /// <summary>
    /// Интерфейс параметра содержащего один пикер
    /// </summary>
    public interface IOnePickerParameterView : IParameterView
    {
        event EventHandler ValueChanged;
        int PickerValue { get; set; }
        void SetMinMaxConstraints(int minValue, int maxValue);
    }
}
