using Ch.Elca.Iiop.Idl;

namespace garvito.ru.MMSS {
    /// <summary>
    /// Alert state carried by a DetectorEvent; travels as its ordinal. Only the state its callers name is
    /// known here.
    /// </summary>
    [System.Serializable]
    [RepositoryID("IDL:garvito.ru/MMSS/EAlertState:1.0")]
    [IdlEnum]
    public enum EAlertState : int {
        API_TRIGGER_ACTIVE = 0
    }
}
