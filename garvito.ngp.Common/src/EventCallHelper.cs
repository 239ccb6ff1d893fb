using System;

namespace garvito.ngp.Common
{
    /// <summary>Raises an event through a copy of its delegate, so a handler removed meanwhile does no harm.</summary>
    public static class EventCallHelper
    {
        public static void Call(EventHandler handler, object sender, EventArgs args)
        {
            EventHandler copy = handler;
            if (copy != null)
            {
                copy(sender, args);
            }
        }

        public static void Call(EventHandler handler, object sender)
        {
            Call(handler, sender, EventArgs.Empty);
        }
    }
}
