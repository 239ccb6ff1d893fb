/*
 * Exposes discovered joystick devices, with Start and Stop controlling the discovery process.
 */
using System.Collections.Generic;

namespace DRAREREX.Framework.Contracts.Joystick
{
    public interface IJoystickDiscoveryService
    {
        IEnumerable<IJoystickDevice> Joysticks { get; }
        void Start();
        void Stop();
    }
}
