/*
 * Declares an obsolete enum of access-control component kinds in which each number from 1 to 10
 * has two C# names: an Acfa-prefixed member that keeps the default PreferredAlias, and a short
 * alias marked PreferredAlias = false. Aliases share numbers, so casts and comparisons treat the
 * two sets as one; for example, Acfareader == Reader is true because both are 4.
 */
namespace Norvivio.Bl.Domain
{
    /// <summary>
    /// The attribute has no message and no error flag, so each reference to this enum or to one of
    /// its members produces a compiler warning rather than an error.
    /// </summary>
    [global::System.ObsoleteAttribute]
    public enum EAcfaComponentType
    {
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ACFAUndefined")]
        Acfaundefined = 0,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ACFA")]
        Acfa = 1,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ACFAController")]
        Acfacontroller = 2,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ACFALoop")]
        Acfaloop = 3,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ACFAReader")]
        Acfareader = 4,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ACFASensor")]
        Acfasensor = 5,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ACFARelay")]
        Acfarelay = 6,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ACFALock")]
        Acfalock = 7,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ACFAArea")]
        Acfaarea = 8,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ACFAGroupArea")]
        AcfagroupArea = 9,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ACFAFence")]
        Acfafence = 10,
        /// <summary>
        /// The names 017's access-control iterator gives the same types.
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ACFAController", PreferredAlias = false)]
        Controller = 2,
        /// <summary>
        /// A single switch cannot list both Loop and Acfaloop as cases, because C# rejects two case
        /// labels with the same constant value, 3.
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ACFALoop", PreferredAlias = false)]
        Loop = 3,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ACFAReader", PreferredAlias = false)]
        Reader = 4,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ACFASensor", PreferredAlias = false)]
        Sensor = 5,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ACFARelay", PreferredAlias = false)]
        Relay = 6,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ACFALock", PreferredAlias = false)]
        Lock = 7,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ACFAArea", PreferredAlias = false)]
        Area = 8,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ACFAGroupArea", PreferredAlias = false)]
        GroupArea = 9,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ACFAFence", PreferredAlias = false)]
        Fence = 10,
    }
}
