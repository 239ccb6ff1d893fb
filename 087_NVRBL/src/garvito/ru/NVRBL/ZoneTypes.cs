namespace garvito.ru.NVRBL
{
    // The IDL types of the Zone interface's signatures that no other file declares.

    /// <summary>Arm state a Zone is switched to by ChangeArmState; travels as its ordinal.</summary>
    [global::System.Serializable]
    [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/NVRBL/EZoneState:1.0")]
    [global::Ch.Elca.Iiop.Idl.IdlEnum]
    public enum EZoneState
    {
        Disarmed,
        Armed,
        PrivateArmed
    }

    // No caller fills or reads the fields of the alert data structs, so none are declared here.

    [global::System.Serializable]
    [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/NVRBL/RaiseUserAlertData:1.0")]
    [global::Ch.Elca.Iiop.Idl.IdlStruct]
    public struct RaiseUserAlertData : global::Ch.Elca.Iiop.Idl.IIdlEntity
    {
    }

    [global::System.Serializable]
    [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/NVRBL/RaiseAlertData:1.0")]
    [global::Ch.Elca.Iiop.Idl.IdlStruct]
    public struct RaiseAlertData : global::Ch.Elca.Iiop.Idl.IIdlEntity
    {
    }

    [global::System.Serializable]
    [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/NVRBL/CloseAlertData:1.0")]
    [global::Ch.Elca.Iiop.Idl.IdlStruct]
    public struct CloseAlertData : global::Ch.Elca.Iiop.Idl.IIdlEntity
    {
    }
}
