using System.ComponentModel;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.RollupPanel
{
    /// <summary>
    /// Toggle state of the drop-down button; a subscriber sets Handled to do the expanding or
    /// collapsing itself.
    /// </summary>
    public class HandledButtonToggleEventArgs : HandledEventArgs
    {
        public HandledButtonToggleEventArgs(bool isToggleOn)
        {
            IsToggleOn = isToggleOn;
        }

        public bool IsToggleOn { get; private set; }
    }
}
