/*
 * Parameter view with two titled integer pickers, each with its own change event;
 * SetMinMaxConstraints takes the first picker's min and max, then the second's.
 */
using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments.MomentQuest.ParameterView
{
    public interface ITwoPickerParameterView : IParameterView
    {
        event EventHandler FirstValueChanged;
        event EventHandler SecondValueChanged;
        string FirstTitle { get; set; }
        string SecondTitle { get; set; }
        int FirstPickerValue { get; set; }
        int SecondPickerValue { get; set; }
        void SetMinMaxConstraints(int minValueFirst, int maxValueFirst, int minValueSecond, int maxValueSecond);
    }
}
