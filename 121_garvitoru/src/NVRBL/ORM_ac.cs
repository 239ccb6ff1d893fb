/*
 * Declares the data types that .NET code and remote CORBA peers exchange through IIOP.NET for
 * alerts, zones, user comments and rule action events, so that both sides agree on one wire
 * layout. Each struct is marked for explicit field ordering and carries an IDL repository ID,
 * which the marshaller uses to match it with the peer's type. Enums travel as their ordinal
 * position. Larger records hold smaller ones by value: Alert embeds AlertState, which embeds
 * UserComment, which embeds CommentRectangle. The Notification and MMSS namespaces supply the
 * Guid, DateTime and DetectorEvent fields.
 */
namespace garvito.ru.NVRBL {

#region Types
/// <summary>
/// Values are implicit, so ZAI_User is 0 and ZAI_Rule is 1; IDL enums are marshalled as ordinals,
/// so inserting or reordering members changes what a remote peer reads.
/// </summary>
[System.Serializable]
[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/NVRBL/AlertInitiator:1.0")][Ch.Elca.Iiop.Idl.IdlEnum]
public enum AlertInitiator : int {
ZAI_User, 	ZAI_Rule, }

#endregion

#region Types
/// <summary>
/// Holds the four edges of a rectangle as doubles; nothing here checks that left is at most right
/// or top at most bottom, so an inverted or zero-size box passes through unchanged.
/// </summary>
[System.Serializable]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)][Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered][Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/NVRBL/CommentRectangle:1.0")][Ch.Elca.Iiop.Idl.IdlStruct]
public struct CommentRectangle : Ch.Elca.Iiop.Idl.IIdlEntity { 
/// <summary>
/// LayoutKind.Auto lets the runtime place fields in memory as it likes, so the wire order comes
/// only from these order numbers 0 to 3; renumbering or inserting a field breaks compatibility with
/// peers that use the same repository ID.
/// </summary>
[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]public System.Double left;
[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]public System.Double top;
[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]public System.Double right;
[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(3)]public System.Double bottom;
/// <summary>
/// Assigns every field in order; default(CommentRectangle) instead gives all four edges as 0.0.
/// </summary>
public CommentRectangle(System.Double left, System.Double top, System.Double right, System.Double bottom) {
 this.left = left;
 this.top = top;
 this.right = right;
 this.bottom = bottom;
}} // end of type CommentRectangle
#endregion

#region Types
/// <summary>
/// A user comment record carrying its own Guid, source and storage names, author, text, three
/// timestamps, a rectangle and a geometry string, with AlertId referring to an alert by Guid.
/// </summary>
[System.Serializable]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)][Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered][Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/NVRBL/UserComment:1.0")][Ch.Elca.Iiop.Idl.IdlStruct]
public struct UserComment : Ch.Elca.Iiop.Idl.IIdlEntity { 
[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]public garvito.ru.Notification.Guid Id;
/// <summary>
/// WideChar(false) marshals Source, Storage and Geometry as narrow IDL strings, while User and
/// CommentText use WideChar(true) and go as wide strings, which suits user-entered text in any
/// script.
/// </summary>
[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)][Ch.Elca.Iiop.Idl.StringValue][Ch.Elca.Iiop.Idl.WideChar(false)]public System.String Source;
[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)][Ch.Elca.Iiop.Idl.StringValue][Ch.Elca.Iiop.Idl.WideChar(false)]public System.String Storage;
[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(3)][Ch.Elca.Iiop.Idl.StringValue][Ch.Elca.Iiop.Idl.WideChar(true)]public System.String User;
[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(4)][Ch.Elca.Iiop.Idl.StringValue][Ch.Elca.Iiop.Idl.WideChar(true)]public System.String CommentText;
/// <summary>
/// BeginsAt, EndsAt and IssuedAt are independent values; nothing here checks that BeginsAt comes
/// before EndsAt or how IssuedAt relates to them.
/// </summary>
[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(5)]public garvito.ru.Notification.DateTime BeginsAt;
[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(6)]public garvito.ru.Notification.DateTime EndsAt;
[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(7)]public garvito.ru.Notification.DateTime IssuedAt;
/// <summary>
/// Boundary is held by value, so copying a UserComment copies the rectangle too; Geometry is a
/// separate narrow string, and nothing here keeps it consistent with Boundary.
/// </summary>
[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(8)]public garvito.ru.NVRBL.CommentRectangle Boundary;
[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(9)][Ch.Elca.Iiop.Idl.StringValue][Ch.Elca.Iiop.Idl.WideChar(false)]public System.String Geometry;
[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(10)]public garvito.ru.Notification.Guid AlertId;
/// <summary>
/// Parameter order matches serialization order 0 to 10 and every field is assigned;
/// default(UserComment) instead leaves all five strings null.
/// </summary>
public UserComment(garvito.ru.Notification.Guid Id, System.String Source, System.String Storage, System.String User, System.String CommentText, garvito.ru.Notification.DateTime BeginsAt, garvito.ru.Notification.DateTime EndsAt, garvito.ru.Notification.DateTime IssuedAt, garvito.ru.NVRBL.CommentRectangle Boundary, System.String Geometry, garvito.ru.Notification.Guid AlertId) {
 this.Id = Id;
 this.Source = Source;
 this.Storage = Storage;
 this.User = User;
 this.CommentText = CommentText;
 this.BeginsAt = BeginsAt;
 this.EndsAt = EndsAt;
 this.IssuedAt = IssuedAt;
 this.Boundary = Boundary;
 this.Geometry = Geometry;
 this.AlertId = AlertId;
}} // end of type UserComment
#endregion

#region Types
/// <summary>
/// ZAS_None has ordinal 0, so it is also the State that a default-constructed AlertState carries;
/// ZAS_Closed is 3.
/// </summary>
[System.Serializable]
[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/NVRBL/ZoneAlertState:1.0")][Ch.Elca.Iiop.Idl.IdlEnum]
public enum ZoneAlertState : int {
ZAS_None, 	ZAS_WantReaction, 	ZAS_WantProcessing, 	ZAS_Closed, }

#endregion

#region Types
/// <summary>
/// Each AR_ type exposes one constant and has a private constructor, so it cannot be constructed
/// from outside and is used only as its ConstVal.
/// </summary>
[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/NVRBL/AR_ZoneArmed:1.0")]
public sealed class AR_ZoneArmed: Ch.Elca.Iiop.Idl.IIdlEntity { 
/// <summary>
/// The eight AR_ values 1, 2, 4, 8, 16, 32, 64 and 128 each occupy one distinct bit, so any set of
/// them can be combined with bitwise OR into one Int32 and tested with AND; for example 8 | 64
/// gives 72, and 72 &amp; 16 is 0, so bit 16 is absent.
/// </summary>
public const System.Int32 ConstVal = 1;
 private AR_ZoneArmed() {}}
#endregion

#region Types
[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/NVRBL/AR_ZoneDisarmed:1.0")]
public sealed class AR_ZoneDisarmed: Ch.Elca.Iiop.Idl.IIdlEntity { 
public const System.Int32 ConstVal = 2;
 private AR_ZoneDisarmed() {}}
#endregion

#region Types
[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/NVRBL/AR_UserAlert:1.0")]
public sealed class AR_UserAlert: Ch.Elca.Iiop.Idl.IIdlEntity { 
public const System.Int32 ConstVal = 4;
 private AR_UserAlert() {}}
#endregion

#region Types
[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/NVRBL/AR_RuleAlert:1.0")]
public sealed class AR_RuleAlert: Ch.Elca.Iiop.Idl.IIdlEntity { 
/// <summary>
/// AR_RuleAlert is bit 3; the four AR_RuleAlert types that follow take bits 4 to 7.
/// </summary>
public const System.Int32 ConstVal = 8;
 private AR_RuleAlert() {}}
#endregion

#region Types
[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/NVRBL/AR_RuleAlertVideoDetector:1.0")]
public sealed class AR_RuleAlertVideoDetector: Ch.Elca.Iiop.Idl.IIdlEntity { 
public const System.Int32 ConstVal = 16;
 private AR_RuleAlertVideoDetector() {}}
#endregion

#region Types
[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/NVRBL/AR_RuleAlertAudioDetector:1.0")]
public sealed class AR_RuleAlertAudioDetector: Ch.Elca.Iiop.Idl.IIdlEntity { 
public const System.Int32 ConstVal = 32;
 private AR_RuleAlertAudioDetector() {}}
#endregion

#region Types
[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/NVRBL/AR_RuleAlertRay:1.0")]
public sealed class AR_RuleAlertRay: Ch.Elca.Iiop.Idl.IIdlEntity { 
public const System.Int32 ConstVal = 64;
 private AR_RuleAlertRay() {}}
#endregion

#region Types
[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/NVRBL/AR_RuleAlertTimezone:1.0")]
public sealed class AR_RuleAlertTimezone: Ch.Elca.Iiop.Idl.IIdlEntity { 
public const System.Int32 ConstVal = 128;
 private AR_RuleAlertTimezone() {}}
#endregion

#region Types
/// <summary>
/// Ordinals rise from ASVR_Unclassified = 0 to ASVR_Alarm = 4, so any code comparing severities
/// numerically depends on this declaration order.
/// </summary>
[System.Serializable]
[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/NVRBL/AlertSeverity:1.0")][Ch.Elca.Iiop.Idl.IdlEnum]
public enum AlertSeverity : int {
ASVR_Unclassified, 	ASVR_False, 	ASVR_Notice, 	ASVR_Warning, 	ASVR_Alarm, }

#endregion

#region Types
/// <summary>
/// Records one alert's status: its state and severity, a lock flag, who changed it and when, a
/// comment and the zone name.
/// </summary>
[System.Serializable]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)][Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered][Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/NVRBL/AlertState:1.0")][Ch.Elca.Iiop.Idl.IdlStruct]
public struct AlertState : Ch.Elca.Iiop.Idl.IIdlEntity { 
[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]public garvito.ru.Notification.Guid AlertId;
[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]public garvito.ru.NVRBL.ZoneAlertState State;
[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]public garvito.ru.NVRBL.AlertSeverity Severity;
[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(3)]public System.Boolean Locked;
[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(4)][Ch.Elca.Iiop.Idl.StringValue][Ch.Elca.Iiop.Idl.WideChar(true)]public System.String ChangedBy;
[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(5)]public garvito.ru.Notification.DateTime ChangedAt;
/// <summary>
/// Comment is a full UserComment copied by value, so changing it in one AlertState does not affect
/// another.
/// </summary>
[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(6)]public garvito.ru.NVRBL.UserComment Comment;
[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(7)][Ch.Elca.Iiop.Idl.StringValue][Ch.Elca.Iiop.Idl.WideChar(false)]public System.String AlertZone;
/// <summary>
/// Assigns all eight fields; default(AlertState) instead reads as ZAS_None, ASVR_Unclassified,
/// Locked false, with null ChangedBy and AlertZone.
/// </summary>
public AlertState(garvito.ru.Notification.Guid AlertId, garvito.ru.NVRBL.ZoneAlertState State, garvito.ru.NVRBL.AlertSeverity Severity, System.Boolean Locked, System.String ChangedBy, garvito.ru.Notification.DateTime ChangedAt, garvito.ru.NVRBL.UserComment Comment, System.String AlertZone) {
 this.AlertId = AlertId;
 this.State = State;
 this.Severity = Severity;
 this.Locked = Locked;
 this.ChangedBy = ChangedBy;
 this.ChangedAt = ChangedAt;
 this.Comment = Comment;
 this.AlertZone = AlertZone;
}} // end of type AlertState
#endregion

#region Types
/// <summary>
/// Wraps one wide string, UserId, in its own IDL struct so that Alert can carry it as a separate
/// field at order 7.
/// </summary>
[System.Serializable]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)][Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered][Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/NVRBL/AlertUserInfo:1.0")][Ch.Elca.Iiop.Idl.IdlStruct]
public struct AlertUserInfo : Ch.Elca.Iiop.Idl.IIdlEntity { 
[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)][Ch.Elca.Iiop.Idl.StringValue][Ch.Elca.Iiop.Idl.WideChar(true)]public System.String UserId;
public AlertUserInfo(System.String UserId) {
 this.UserId = UserId;
}} // end of type AlertUserInfo
#endregion

#region Types
/// <summary>
/// Combines an alert's Guid, zone name, raise time, reason bits, archive source name, current
/// AlertState, detector event, user info and comment into one record.
/// </summary>
[System.Serializable]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)][Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered][Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/NVRBL/Alert:1.0")][Ch.Elca.Iiop.Idl.IdlStruct]
public struct Alert : Ch.Elca.Iiop.Idl.IIdlEntity { 
[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]public garvito.ru.Notification.Guid Id;
[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)][Ch.Elca.Iiop.Idl.StringValue][Ch.Elca.Iiop.Idl.WideChar(false)]public System.String Zone;
[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]public garvito.ru.Notification.DateTime RaisedAt;
/// <summary>
/// ReasonMask is a plain Int32 wide enough for the eight one-bit AR_ constants, and nothing here
/// restricts which bits are set.
/// </summary>
[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(3)]public System.Int32 ReasonMask;
[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(4)][Ch.Elca.Iiop.Idl.StringValue][Ch.Elca.Iiop.Idl.WideChar(false)]public System.String WritingArchiveSource;
/// <summary>
/// State and Comment are nested by value, and State holds its own UserComment, so one Alert carries
/// two independent comment copies that nothing here keeps in step.
/// </summary>
[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(5)]public garvito.ru.NVRBL.AlertState State;
[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(6)]public garvito.ru.MMSS.DetectorEvent DetectorEv;
[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(7)]public garvito.ru.NVRBL.AlertUserInfo UserInfo;
[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(8)]public garvito.ru.NVRBL.UserComment Comment;
public Alert(garvito.ru.Notification.Guid Id, System.String Zone, garvito.ru.Notification.DateTime RaisedAt, System.Int32 ReasonMask, System.String WritingArchiveSource, garvito.ru.NVRBL.AlertState State, garvito.ru.MMSS.DetectorEvent DetectorEv, garvito.ru.NVRBL.AlertUserInfo UserInfo, garvito.ru.NVRBL.UserComment Comment) {
 this.Id = Id;
 this.Zone = Zone;
 this.RaisedAt = RaisedAt;
 this.ReasonMask = ReasonMask;
 this.WritingArchiveSource = WritingArchiveSource;
 this.State = State;
 this.DetectorEv = DetectorEv;
 this.UserInfo = UserInfo;
 this.Comment = Comment;
}} // end of type Alert
#endregion

#region Types
/// <summary>
/// Pairs a zone name, sent as a narrow string, with its armed flag.
/// </summary>
[System.Serializable]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)][Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered][Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/NVRBL/ZoneState:1.0")][Ch.Elca.Iiop.Idl.IdlStruct]
public struct ZoneState : Ch.Elca.Iiop.Idl.IIdlEntity { 
[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)][Ch.Elca.Iiop.Idl.StringValue][Ch.Elca.Iiop.Idl.WideChar(false)]public System.String Zone;
[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]public System.Boolean Armed;
public ZoneState(System.String Zone, System.Boolean Armed) {
 this.Zone = Zone;
 this.Armed = Armed;
}} // end of type ZoneState
#endregion

#region Types
/// <summary>
/// Eight action kinds with ordinals 0 (RAT_WriteArchive) to 7 (RAT_GUI); these are sequential
/// values, not bit flags, so a field of this type names exactly one action.
/// </summary>
[System.Serializable]
[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/NVRBL/RuleActionType:1.0")][Ch.Elca.Iiop.Idl.IdlEnum]
public enum RuleActionType : int {
RAT_WriteArchive, 	RAT_RaiseAlert, 	RAT_SwitchRelay, 	RAT_GotoPreset, 	RAT_VoiceNotification, 	RAT_EmailNotification, 	RAT_SmsNotification, 	RAT_GUI, }

#endregion

#region Types
/// <summary>
/// AEP_Started is 0, and Completed, Interrupted and Failed follow as 1 to 3.
/// </summary>
[System.Serializable]
[Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/NVRBL/ActionExecutionPhase:1.0")][Ch.Elca.Iiop.Idl.IdlEnum]
public enum ActionExecutionPhase : int {
AEP_Started, 	AEP_Completed, 	AEP_Interrupted, 	AEP_Failed, }

#endregion

#region Types
/// <summary>
/// Reports one phase of one rule action: its own Id, the RuleId, the action kind, the time, the
/// phase and a detector event.
/// </summary>
[System.Serializable]
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)][Ch.Elca.Iiop.Idl.ExplicitSerializationOrdered][Ch.Elca.Iiop.Idl.RepositoryIDAttribute("IDL:garvito.ru/NVRBL/ActionExecutionEvent:1.0")][Ch.Elca.Iiop.Idl.IdlStruct]
public struct ActionExecutionEvent : Ch.Elca.Iiop.Idl.IIdlEntity { 
[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(0)]public garvito.ru.Notification.Guid Id;
[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(1)]public garvito.ru.Notification.Guid RuleId;
[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(2)]public garvito.ru.NVRBL.RuleActionType ActionType;
[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(3)]public garvito.ru.Notification.DateTime RaisedAt;
/// <summary>
/// Both ActionType and Phase start at 0, so a default-constructed event reads as RAT_WriteArchive
/// in phase AEP_Started and cannot be told apart from a real start of that action by these two
/// fields alone.
/// </summary>
[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(4)]public garvito.ru.NVRBL.ActionExecutionPhase Phase;
[Ch.Elca.Iiop.Idl.ExplicitSerializationOrderNr(5)]public garvito.ru.MMSS.DetectorEvent DetectorEv;
public ActionExecutionEvent(garvito.ru.Notification.Guid Id, garvito.ru.Notification.Guid RuleId, garvito.ru.NVRBL.RuleActionType ActionType, garvito.ru.Notification.DateTime RaisedAt, garvito.ru.NVRBL.ActionExecutionPhase Phase, garvito.ru.MMSS.DetectorEvent DetectorEv) {
 this.Id = Id;
 this.RuleId = RuleId;
 this.ActionType = ActionType;
 this.RaisedAt = RaisedAt;
 this.Phase = Phase;
 this.DetectorEv = DetectorEv;
}} // end of type ActionExecutionEvent
#endregion

}
