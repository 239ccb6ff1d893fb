/*
 * Shows a tooltip described by a ToolTipInfo and clears it with ResetToolTip.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls;

namespace DRAREREX.System.Map.Contracts
{
    public interface IMapSceneToolTipManager
    {
        void SetToolTip(ToolTipInfo toolTipInfo);
        void ResetToolTip();
    }
}
