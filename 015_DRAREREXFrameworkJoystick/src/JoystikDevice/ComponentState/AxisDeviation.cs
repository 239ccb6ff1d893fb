namespace DRAREREX.Framework.Joystick.JoystikDevice.ComponentState
{
    /// <summary>
    /// Which way an axis moved in one update, measured by its distance from the centre.
    /// </summary>
    public enum AxisDeviation
    {
        None,
        Increasing,
        Decreasing
    }
}
