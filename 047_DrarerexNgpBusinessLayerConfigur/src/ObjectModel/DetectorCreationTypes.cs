using System;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    /// <summary>
    /// The bits of a detector creation mask: which kinds of detector a new-detector dialog may offer.
    /// </summary>
    [Flags]
    public enum DetectorCreationTypes
    {
        CreateAsVideo = 0x01,
        CreateAsAudio = 0x02,
        CreateAsVideoRGB = 0x04,
        CreateAsVideoIR = 0x08,
        CreateAsVideoThermo = 0x10,
        CreateAsOther = 0x20,
        CreateMaskSegmentsDetector = 0x40,
        CreateAsLostObject = 0x80,
        CreateAsEmbedded = 0x100
    }
}
