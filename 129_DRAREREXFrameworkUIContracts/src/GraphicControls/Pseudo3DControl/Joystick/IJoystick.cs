namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Pseudo3DControl.Joystick
{
    /// <summary>
    /// Pseudo-3D joystick of the telemetry panel for continuous pan and tilt.
    /// </summary>
    public interface IJoystick : IPseudo3DControl
    {
    }
}
