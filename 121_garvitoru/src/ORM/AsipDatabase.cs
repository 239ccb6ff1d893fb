/*
 * Declares the remote interface through which clients reach an event and alert database over
 * CORBA, with IIOP.NET attributes mapping every C# member to its IDL operation. Its operations
 * form three groups: filtered queries that return arrays or single records, paged "Portion"
 * queries that share a range, portionSize and offset signature, and void inserts that each send
 * one record. Every operation declares DBError, and the single-record lookups and GetZoneState
 * also declare EmptyResult. The interface holds no state of its own, so any shared state lives
 * behind the remote object.
 */
using System;
using Ch.Elca.Iiop.Idl;


namespace garvito.ru.ORM
{


    #region Repository definition

    /// <summary>
    /// RepositoryID must match the repository ID in the IDL so the ORB binds this type to the
    /// server object. ConcreteInterface maps it to an ordinary IDL interface, and IIdlEntity marks
    /// it as an IDL-mapped type for IIOP.NET.
    /// </summary>
    [InterfaceType(IdlTypeInterface.ConcreteInterface), RepositoryID("IDL:garvito.ru/ORM/AsipDatabase:1.0")]
    public interface AsipDatabase : IIdlEntity
    {
        /// <summary>
        /// IdlSequence(0) marks the returned array and both string-array parameters as unbounded
        /// IDL sequences. WideChar(false) maps each string to a narrow IDL string rather than
        /// wstring. FromIdlName keeps the IDL operation name that the ORB sends in the request.
        /// </summary>
        [ThrowsIdlException(typeof(garvito.ru.ORM.DBError))]
        [FromIdlName("QueryDetectorEventsByTime")]
        [return: IdlSequence(0)]
        garvito.ru.MMSS.DetectorEvent[] QueryDetectorEventsByTime(garvito.ru.ORM.TimeRange range, [StringValue()][IdlSequence(0)][WideChar(false)] string[] originIDs, [StringValue()][IdlSequence(0)][WideChar(false)] string[] type, bool ascending, int offset, int limit);
        
        /// <summary>
        /// The three booleans travel as separate IDL booleans. The stub only marshals them; how
        /// they combine to filter alerts is decided behind the remote object.
        /// </summary>
        [ThrowsIdlException(typeof(garvito.ru.ORM.DBError))]
        [FromIdlName("QueryAlerts")]
        [return: IdlSequence(0)]
        garvito.ru.NVRBL.Alert[] QueryAlerts(garvito.ru.ORM.TimeRange rangeRaised, [StringValue()][WideChar(false)] string zoneName, bool archive, bool inspected, bool excludeUninspected);
        
        /// <summary>
        /// Two user exceptions are declared, so callers of a single-record lookup can catch
        /// EmptyResult apart from DBError instead of testing the result for null or an empty array.
        /// </summary>
        [ThrowsIdlException(typeof(garvito.ru.ORM.EmptyResult))]
        [FromIdlName("QueryAlert")]
        [ThrowsIdlException(typeof(garvito.ru.ORM.DBError))]
        garvito.ru.NVRBL.Alert QueryAlert(garvito.ru.Notification.Guid key);
        
        [ThrowsIdlException(typeof(garvito.ru.ORM.EmptyResult))]
        [FromIdlName("QueryDetectorEvent")]
        [ThrowsIdlException(typeof(garvito.ru.ORM.DBError))]
        garvito.ru.MMSS.DetectorEvent QueryDetectorEvent(garvito.ru.Notification.Guid eventID);
        
        /// <summary>
        /// commentText is the only parameter marked WideChar(true), so it maps to IDL wstring and
        /// can carry text beyond the narrow code set. idSource and idStorage stay narrow strings.
        /// </summary>
        [ThrowsIdlException(typeof(garvito.ru.ORM.DBError))]
        [FromIdlName("QueryUserComment")]
        [return: IdlSequence(0)]
        garvito.ru.NVRBL.UserComment[] QueryUserComment(garvito.ru.ORM.TimeRange range, [StringValue()][WideChar(false)] string idSource, [StringValue()][WideChar(false)] string idStorage, [StringValue()][WideChar(true)] string commentText);
        
        /// <summary>
        /// Like the single-record lookups, a zone lookup declares EmptyResult as well as DBError.
        /// </summary>
        [ThrowsIdlException(typeof(garvito.ru.ORM.EmptyResult))]
        [FromIdlName("GetZoneState")]
        [ThrowsIdlException(typeof(garvito.ru.ORM.DBError))]
        garvito.ru.NVRBL.ZoneState GetZoneState([StringValue()][WideChar(false)] string zoneName);
        
        /// <summary>
        /// Every Portion operation marshals portionSize and offset as IDL long values beside the
        /// TimeRange and returns an unbounded sequence. The stub does no paging arithmetic, so any
        /// limits on these integers are enforced remotely.
        /// </summary>
        [ThrowsIdlException(typeof(garvito.ru.ORM.DBError))]
        [FromIdlName("QueryAlertsPortion")]
        [return: IdlSequence(0)]
        garvito.ru.NVRBL.Alert[] QueryAlertsPortion(garvito.ru.ORM.TimeRange range, int portionSize, int offset);
        
        [ThrowsIdlException(typeof(garvito.ru.ORM.DBError))]
        [FromIdlName("QueryDetectorEventsPortion")]
        [return: IdlSequence(0)]
        garvito.ru.MMSS.DetectorEvent[] QueryDetectorEventsPortion(garvito.ru.ORM.TimeRange range, int portionSize, int offset);
        
        [ThrowsIdlException(typeof(garvito.ru.ORM.DBError))]
        [FromIdlName("QueryStateEventsPortion")]
        [return: IdlSequence(0)]
        garvito.ru.Notification.StateEvent[] QueryStateEventsPortion(garvito.ru.ORM.TimeRange range, int portionSize, int offset);
        
        [ThrowsIdlException(typeof(garvito.ru.ORM.DBError))]
        [FromIdlName("QuerySMSPortion")]
        [return: IdlSequence(0)]
        garvito.ru.NotificationService.SMS[] QuerySMSPortion(garvito.ru.ORM.TimeRange range, int portionSize, int offset);
        
        [ThrowsIdlException(typeof(garvito.ru.ORM.DBError))]
        [FromIdlName("QueryEMailPortion")]
        [return: IdlSequence(0)]
        garvito.ru.NotificationService.EMail[] QueryEMailPortion(garvito.ru.ORM.TimeRange range, int portionSize, int offset);
        
        [ThrowsIdlException(typeof(garvito.ru.ORM.DBError))]
        [FromIdlName("QueryActionExecutionEventsPortion")]
        [return: IdlSequence(0)]
        garvito.ru.NVRBL.ActionExecutionEvent[] QueryActionExecutionEventsPortion(garvito.ru.ORM.TimeRange range, int portionSize, int offset);
        
        [ThrowsIdlException(typeof(garvito.ru.ORM.DBError))]
        [FromIdlName("QueryPtzEventsPortion")]
        [return: IdlSequence(0)]
        garvito.ru.Equipment.PtzEvent[] QueryPtzEventsPortion(garvito.ru.ORM.TimeRange range, int portionSize, int offset);
        
        [ThrowsIdlException(typeof(garvito.ru.ORM.DBError))]
        [FromIdlName("QueryAlertStatesPortion")]
        [return: IdlSequence(0)]
        garvito.ru.NVRBL.AlertState[] QueryAlertStatesPortion(garvito.ru.ORM.TimeRange range, int portionSize, int offset);
        
        [ThrowsIdlException(typeof(garvito.ru.ORM.DBError))]
        [FromIdlName("QueryIpDeviceStateEventsPortion")]
        [return: IdlSequence(0)]
        garvito.ru.Equipment.IpDeviceStateEvent[] QueryIpDeviceStateEventsPortion(garvito.ru.ORM.TimeRange range, int portionSize, int offset);
        
        [ThrowsIdlException(typeof(garvito.ru.ORM.DBError))]
        [FromIdlName("QueryUserCommentPortion")]
        [return: IdlSequence(0)]
        garvito.ru.NVRBL.UserComment[] QueryUserCommentPortion(garvito.ru.ORM.TimeRange range, int portionSize, int offset);
        
        [ThrowsIdlException(typeof(garvito.ru.ORM.DBError))]
        [FromIdlName("QueryVolumeErrorPortion")]
        [return: IdlSequence(0)]
        garvito.ru.MMSS.FileError[] QueryVolumeErrorPortion(garvito.ru.ORM.TimeRange range, int portionSize, int offset);
        
        /// <summary>
        /// The insert operations return void, so DBError is their only declared way to report
        /// failure. The parameter is named _event because event is a C# keyword.
        /// </summary>
        [ThrowsIdlException(typeof(garvito.ru.ORM.DBError))]
        [FromIdlName("InsertIpDeviceStateEvent")]
        void InsertIpDeviceStateEvent(garvito.ru.Equipment.IpDeviceStateEvent _event);
        
        [ThrowsIdlException(typeof(garvito.ru.ORM.DBError))]
        [FromIdlName("InsertPtzEvent")]
        void InsertPtzEvent(garvito.ru.Equipment.PtzEvent _event);
        
        [ThrowsIdlException(typeof(garvito.ru.ORM.DBError))]
        [FromIdlName("InsertDetectorEvent")]
        void InsertDetectorEvent(garvito.ru.MMSS.DetectorEvent _event);
        
        [ThrowsIdlException(typeof(garvito.ru.ORM.DBError))]
        [FromIdlName("InsertStateEvent")]
        void InsertStateEvent(garvito.ru.Notification.StateEvent _event);
        
        [ThrowsIdlException(typeof(garvito.ru.ORM.DBError))]
        [FromIdlName("InsertEMail")]
        void InsertEMail(garvito.ru.NotificationService.EMail _event);
        
        [ThrowsIdlException(typeof(garvito.ru.ORM.DBError))]
        [FromIdlName("InsertSMS")]
        void InsertSMS(garvito.ru.NotificationService.SMS _event);
        
        [ThrowsIdlException(typeof(garvito.ru.ORM.DBError))]
        [FromIdlName("InsertAlert")]
        void InsertAlert(garvito.ru.NVRBL.Alert _event);
        
        [ThrowsIdlException(typeof(garvito.ru.ORM.DBError))]
        [FromIdlName("InsertActionExecutionEvent")]
        void InsertActionExecutionEvent(garvito.ru.NVRBL.ActionExecutionEvent _event);
        
        [ThrowsIdlException(typeof(garvito.ru.ORM.DBError))]
        [FromIdlName("InsertAlertState")]
        void InsertAlertState(garvito.ru.NVRBL.AlertState _event);
        
        [ThrowsIdlException(typeof(garvito.ru.ORM.DBError))]
        [FromIdlName("InsertUserComment")]
        void InsertUserComment(garvito.ru.NVRBL.UserComment _event);
        
        [ThrowsIdlException(typeof(garvito.ru.ORM.DBError))]
        [FromIdlName("InsertVolumeError")]
        void InsertVolumeError(garvito.ru.MMSS.FileError _event);
        
        /// <summary>
        /// Only DBError is declared here, so EmptyResult cannot reach the caller from this
        /// operation, unlike GetZoneState.
        /// </summary>
        [ThrowsIdlException(typeof(garvito.ru.ORM.DBError))]
        [FromIdlName("SetZoneState")]
        void SetZoneState(garvito.ru.NVRBL.ZoneState state);
        
        /// <summary>
        /// CleanUp takes a single Notification.DateTime value and returns nothing. Which records it
        /// removes is decided behind the remote object, and errors surface only as DBError.
        /// </summary>
        [ThrowsIdlException(typeof(garvito.ru.ORM.DBError))]
        [FromIdlName("CleanUp")]
        void CleanUp(garvito.ru.Notification.DateTime time);
    }

    #endregion

}
