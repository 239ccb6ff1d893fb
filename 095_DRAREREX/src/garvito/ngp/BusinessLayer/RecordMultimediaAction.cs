using System;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// An older macro's action that records the camera to the archive, going on for PostEventTimeout after the event;
    /// Fps 0 records every frame.
    /// </summary>
    public class RecordMultimediaAction
    {
        public string Camera { get; set; }

        public string Archive { get; set; }

        public TimeSpan PostEventTimeout { get; set; }

        public int Fps { get; set; }
    }
}
