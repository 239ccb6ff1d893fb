namespace Norvivio.Bl.Domain
{
    /// <summary>
    /// Marked obsolete, so every use raises a compiler warning. The numbers still decode from
    /// existing messages, so they must stay unchanged.
    /// </summary>
    [global::System.ObsoleteAttribute]
    public enum EAcfaComponentType
    {
        /// <summary>
        /// Zero is the proto3 default, so a message that omits this field reads back as
        /// Acfaundefined.
        /// </summary>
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
    }
}
