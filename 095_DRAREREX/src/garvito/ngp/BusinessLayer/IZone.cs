using System;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// The guarded zone of a camera: armed or disarmed; ArmedStateChanged tells of a change from
    /// any side.
    /// </summary>
    public interface IZone
    {
        event EventHandler ArmedStateChanged;

        bool Armed { get; set; }

        ICamera Camera { get; }
    }
}
