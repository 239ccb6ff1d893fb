/*
 * Widget for choosing a preset by number. Callers set the highest allowed number and show either a
 * number or a message with tooltip in its label. A chosen preset is reported through
 * PresetSelected.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Dialer
{
    public interface IDialer : IWidget
    {
        int ExpandedHeight { get; }
        void SetMaxAllowedPresetNumber(int maxAllowedPresetNumber);
        void DisplayNumberInPresetLabel(int? presetNumber);
        void DisplayMessageInPresetLabel(string message, string toolTipText, string toolTipTitle);

        event DataEventHandler<int> PresetSelected;
    }
}
