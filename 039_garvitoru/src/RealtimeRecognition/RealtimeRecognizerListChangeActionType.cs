/*
 * Declares an IDL enum, mapped through IIOP.NET, that tags how a realtime recognizer list entry
 * changed.
 */
namespace garvito.ru.RealtimeRecognition {
    
    #region Top level module: RealtimeRecognition
    [System.Serializable()]
    [Ch.Elca.Iiop.Idl.IdlEnum()]
    [Ch.Elca.Iiop.Idl.RepositoryID("IDL:garvito.ru/RealtimeRecognition/RealtimeRecognizerListChangeActionType:1" +
        ".0")]
    public enum RealtimeRecognizerListChangeActionType {
        /// <summary>
        /// Being 0, UNKNOWN is the default value of an unset field of this type.
        /// </summary>
        UNKNOWN = 0,
        ADDED = 1,
        MODIFIED = 2,
        REMOVED = 3,
    }
    #endregion
}
