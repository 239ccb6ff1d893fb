using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.DesktopLayout
{
    /// <summary>
    /// Button of a toolbar where at most one button is selected at a time; Selected raises when IsSelected
    /// turns from false to true.
    /// </summary>
    public interface ISelectableButton : ISimpleButton, ISelectableItem
    {
    }
}
