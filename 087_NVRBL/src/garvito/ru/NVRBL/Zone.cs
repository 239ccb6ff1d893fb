/*
 * Declares the CORBA interface of a remote zone object, used through IIOP.NET. A client holding a
 * proxy of this type can read whether the zone is armed and change its arm state. It can also
 * raise, review, escalate and close alerts on the server. Each member records its IDL operation
 * name, and each string parameter records its wire encoding, so the proxy marshals every call to
 * the matching server operation. Several operations return a bool and pass the affected alert back
 * through an out parameter.
 */
namespace garvito.ru.NVRBL
{
    /// <summary>
    /// The repository ID below identifies this interface to the ORB, so a server object must report
    /// the same ID for narrowing and calls to match.
    /// </summary>
    [global::Ch.Elca.Iiop.Idl.InterfaceTypeAttribute(((global::Ch.Elca.Iiop.Idl.IdlTypeInterface)(0)))]
    [global::Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/NVRBL/Zone:1.0")]
    public interface Zone : global::Ch.Elca.Iiop.Idl.IIdlEntity
    {
        /// <summary>
        /// Mapped to a read-only IDL attribute, so each read sends the _get_Armed request to the
        /// remote object.
        /// </summary>
        [global::Ch.Elca.Iiop.Idl.FromIdlNameAttribute("Armed")]
        bool Armed {
            [global::Ch.Elca.Iiop.Idl.FromIdlNameAttribute("_get_Armed")]
            get;
        }
        
        [global::Ch.Elca.Iiop.Idl.FromIdlNameAttribute("ChangeArmState")]
        void ChangeArmState(EZoneState armState, global::garvito.ru.ORM.RemoteInitiator initiator);
        
        /// <summary>
        /// The result is an unbounded IDL sequence, so any length, including zero, is a valid
        /// reply.
        /// </summary>
        [global::Ch.Elca.Iiop.Idl.FromIdlNameAttribute("GetActiveAlerts")]
        [return: global::Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0L)]
        global::garvito.ru.ORM.AlertFull[] GetActiveAlerts();
        
        /// <summary>
        /// WideChar(true) marshals user as an IDL wstring, while parameters marked WideChar(false)
        /// further down travel as narrow strings.
        /// </summary>
        [global::Ch.Elca.Iiop.Idl.FromIdlNameAttribute("RaiseUserAlert")]
        bool RaiseUserAlert(
                [global::Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
                [global::Ch.Elca.Iiop.Idl.StringValueAttribute()]
                string user, out global::garvito.ru.ORM.AlertFull alert);
        
        [global::Ch.Elca.Iiop.Idl.FromIdlNameAttribute("RaiseUserAlertEx")]
        bool RaiseUserAlertEx(RaiseUserAlertData data, out global::garvito.ru.ORM.AlertFull alert);
        
        [global::Ch.Elca.Iiop.Idl.FromIdlNameAttribute("RaiseSystemAlert")]
        void RaiseSystemAlert(RaiseAlertData data);
        
        [global::Ch.Elca.Iiop.Idl.FromIdlNameAttribute("CloseSystemAlert")]
        void CloseSystemAlert(CloseAlertData data);
        
        [global::Ch.Elca.Iiop.Idl.FromIdlNameAttribute("BeginAlertReview")]
        bool BeginAlertReview(
                global::garvito.ru.Notification.Guid alertId, 
                [global::Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
                [global::Ch.Elca.Iiop.Idl.StringValueAttribute()]
                string user, out global::garvito.ru.ORM.AlertFull alert);
        
        /// <summary>
        /// Unlike its neighbours, this operation has no out alert. The FromIdlName string is the
        /// operation name sent to the server and must match its IDL exactly.
        /// </summary>
        [global::Ch.Elca.Iiop.Idl.FromIdlNameAttribute("ContinueAlertRewiew")]
        bool ContinueAlertRewiew(
                global::garvito.ru.Notification.Guid alertId, 
                [global::Ch.Elca.Iiop.Idl.StringValueAttribute()]
                [global::Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
                string user);
        
        [global::Ch.Elca.Iiop.Idl.FromIdlNameAttribute("CancelAlertReview")]
        bool CancelAlertReview(
                global::garvito.ru.Notification.Guid alertId, 
                [global::Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
                [global::Ch.Elca.Iiop.Idl.StringValueAttribute()]
                string user, out global::garvito.ru.ORM.AlertFull alert);
        
        [global::Ch.Elca.Iiop.Idl.FromIdlNameAttribute("ReviewAlert")]
        bool ReviewAlert(
                global::garvito.ru.Notification.Guid aid, 
                [global::Ch.Elca.Iiop.Idl.StringValueAttribute()]
                [global::Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
                string user, 
                global::garvito.ru.ORM.AlertSeverity severity,
                global::garvito.ru.ORM.JsonEvent comment, out global::garvito.ru.ORM.AlertFull alert);
        
        /// <summary>
        /// userRoles is an unbounded sequence of narrow strings, while user and comment are wide
        /// strings. Swapping these attributes would change the encoding the server expects.
        /// </summary>
        [global::Ch.Elca.Iiop.Idl.FromIdlNameAttribute("EscalateAlert")]
        bool EscalateAlert(
                global::garvito.ru.Notification.Guid aid, 
                [global::Ch.Elca.Iiop.Idl.StringValueAttribute()]
                [global::Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
                string user, 

                    [global::Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
                    [global::Ch.Elca.Iiop.Idl.IdlSequenceAttribute(0)]
                    [global::Ch.Elca.Iiop.Idl.StringValueAttribute()]
                    string[] userRoles, 
                        
                int priority, 
                [global::Ch.Elca.Iiop.Idl.StringValueAttribute()]
                [global::Ch.Elca.Iiop.Idl.WideCharAttribute(true)]
                string comment, out global::garvito.ru.ORM.AlertFull alert);
        
        /// <summary>
        /// Both arguments are narrow strings and nothing is returned to the caller.
        /// </summary>
        [global::Ch.Elca.Iiop.Idl.FromIdlNameAttribute("PingAlert")]
        void PingAlert(
            [global::Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
            [global::Ch.Elca.Iiop.Idl.StringValueAttribute()]
                string archive, 
            [global::Ch.Elca.Iiop.Idl.WideCharAttribute(false)]
            [global::Ch.Elca.Iiop.Idl.StringValueAttribute()]
                string client);
    }
}
