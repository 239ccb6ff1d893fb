using System;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// Raised by a host when it has cleaned up its stored events; the host that sends it is the
    /// one whose events are gone.
    /// </summary>
    public class EventsCleanupArgs : EventArgs
    {
    }
}
