namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel
{
    /// <summary>
    /// The trailing comments record the numeric values 0 to 3, so keep this order.
    /// </summary>
    public enum AlertButtonAppearance
    {
        NotDisplayable, //0
        Normal,//1
        Animated,//2
        Disabled,//3
        // Other names callers use: Available is the normal button, Hidden is not displayed,
        // Blocked is disabled.
        Available = Normal,
        Hidden = NotDisplayable,
        Blocked = Disabled,
        // The monitor's names (119 LayoutMonitorController, MonitorController) for the button of a raised alert
        Highlighted = Animated,
        RedAlert = Animated
    }
}
