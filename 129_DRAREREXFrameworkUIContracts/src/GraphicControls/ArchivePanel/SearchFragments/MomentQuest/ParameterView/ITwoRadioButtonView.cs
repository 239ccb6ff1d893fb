/*
 * Parameter view with two titled boolean switches that share one ValueChanged event, while the
 * two-picker view has one event per value.
 */
using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.MomentQuest.ParameterView
{
    /// <summary>
    /// Параметр, содержащий два переключателя.
    /// </summary>
    public interface ITwoRadioButtonView : IParameterView
    {
        event EventHandler ValueChanged;
        string FirstTitle { get; set; }
        string SecondTitle { get; set; }
        bool FirstValue { get; set; }
        bool SecondValue { get; set; }
    }
}
