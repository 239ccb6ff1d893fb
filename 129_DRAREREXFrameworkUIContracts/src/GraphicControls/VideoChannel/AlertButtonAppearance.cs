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
        RedAlert = Animated,
        // older contract's names, for their callers (034 VideoChannelAppearanceTuner: another operator
        // processes the zone's alert; 034 VideoMonitorView: an alarm-mode channel shown while editing)
        LockedByAnotherUser = 4,
        LayoutEditing = 5,
        // The alert button controller's names (133 AlertButtonVisibilityController): no button, the red button
        // of a raised alert, the white button shown disabled
        Invisible = NotDisplayable,
        Red = Animated,
        White = Disabled
    }
}
