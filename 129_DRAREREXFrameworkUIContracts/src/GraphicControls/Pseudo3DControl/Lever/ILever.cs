namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Pseudo3DControl.Lever
{
    /// <summary>
    /// Pseudo-3D lever of the telemetry panel (focus, iris, zoom), with a caption above it.
    /// </summary>
    public interface ILever : IPseudo3DControl
    {
    }
}
