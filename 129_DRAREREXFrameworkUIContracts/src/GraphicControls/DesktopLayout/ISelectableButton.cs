using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.DesktopLayout
{
    /// <summary>
    /// Button of a toolbar where at most one button is selected at a time.
    /// </summary>
    public interface ISelectableButton : ISimpleButton
    {
        /// <summary>
        /// Selected raises when this turns from false to true.
        /// </summary>
        bool IsSelected { get; set; }

        event EventHandler Selected;
    }
}
