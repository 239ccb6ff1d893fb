using Customization = DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Events
{
    [System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class AlertState : pb::IMessage<AlertState>, System.IEquatable<AlertState>, pb::IDeepCloneable<AlertState>, pb::IBufferMessage
    {
        private System.DateTime? _timeUtc;
        private System.DateTime? _localTime;

        /// <summary>
        /// UTC value.
        /// </summary>
        public System.DateTime TimeUtc => _timeUtc ?? (_timeUtc = global::DRAREREX.Framework.Utility.DateTimeExtensions.ParseTimestamp(Timestamp)).Value;

        /// <summary>
        /// Local value.
        /// </summary>
        public System.DateTime LocalTime => _localTime ?? (_localTime = TimeUtc.ToLocalTime()).Value;

        /// <summary>
        /// Last update time, it could be changed by user
        /// </summary>
        public System.DateTime LastUpdated { get; set; }

        /// <summary>
        /// If alert time is client time
        /// </summary>
        public bool IsClientTime { get; set; }

        /// <summary>
        /// Gets a value indicating whether if alert processing is on.
        /// </summary>  
        public bool OnReview => 
            State == Types.EState.StWantProcessing;

        /// <summary>
        /// Gets a value indicating whether if alert is waiting for a reaction.
        /// </summary>  
        public bool Pending => 
            State == Types.EState.StWantReaction;

        /// <summary>
        /// Gets a value indicating whether if alert processing is closed.
        /// </summary>  
        public bool Closed => 
            State == Types.EState.StClosed;    

        /// <summary>
        /// Alert processing type.
        /// </summary>
        public Customization::AlertReviewMode ReviewMode { get; set; }

        private static readonly pb::MessageParser<AlertState> _parser = new pb::MessageParser<AlertState>(() => new AlertState());
        private static readonly pb::FieldCodec<string> _repeated_userRoles_codec = pb::FieldCodec.ForString(210u);

        private pb::UnknownFieldSet _unknownFields;

        public const int GuidFieldNumber = 1;
        public const int TimestampFieldNumber = 2;
        public const int NodeInfoFieldNumber = 3;
        public const int CameraFieldNumber = 11;
        public const int AlertIdFieldNumber = 17;
        public const int OffsetFieldNumber = 18;
        public const int StateFieldNumber = 21;
        public const int SeverityFieldNumber = 22;
        public const int ReviewerTypeFieldNumber = 23;
        public const int ReviewerFieldNumber = 24;
        public const int PriorityFieldNumber = 25;
        public const int UserRolesFieldNumber = 26;
        public const int EscalateCommentFieldNumber = 27;
        public const int BookmarkFieldNumber = 31;

        private string guid_ = "";
        private string timestamp_ = "";
        private NodeRef nodeInfo_;
        private ComponentRef camera_;
        private string alertId_ = "";
        private string offset_ = "";
        private Types.EState state_;
        private Types.ESeverity severity_;
        private Types.EReviewerType reviewerType_;
        private string reviewer_ = "";
        private EAlertPriority priority_;
        private readonly pbc::RepeatedField<string> userRoles_ = new pbc::RepeatedField<string>();
        private string escalateComment_ = "";
        private Bookmark bookmark_;

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<AlertState> Parser => _parser;

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor => EventsReflection.Descriptor.MessageTypes[32];

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor => Descriptor;

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public AlertState()
        {
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public AlertState(AlertState other) : this()
        {
            guid_ = other.guid_;
            timestamp_ = other.timestamp_;
            nodeInfo_ = other.nodeInfo_ != null ? other.nodeInfo_.Clone() : null;
            camera_ = other.camera_ != null ? other.camera_.Clone() : null;
            alertId_ = other.alertId_;
            offset_ = other.offset_;
            state_ = other.state_;
            severity_ = other.severity_;
            reviewerType_ = other.reviewerType_;
            reviewer_ = other.reviewer_;
            priority_ = other.priority_;
            userRoles_ = other.userRoles_.Clone();
            escalateComment_ = other.escalateComment_;
            bookmark_ = other.bookmark_ != null ? other.bookmark_.Clone() : null;
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public AlertState Clone()
        {
            return new AlertState(this);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string Guid
        {
            get { return guid_; }
            set { guid_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string Timestamp
        {
            get { return timestamp_; }
            set { timestamp_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); _timeUtc = _localTime = null; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public NodeRef NodeInfo
        {
            get { return nodeInfo_; }
            set { nodeInfo_ = value; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ComponentRef Camera
        {
            get { return camera_; }
            set { camera_ = value; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string AlertId
        {
            get { return alertId_; }
            set { alertId_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string Offset
        {
            get { return offset_; }
            set { offset_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Types.EState State
        {
            get { return state_; }
            set { state_ = value; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Types.ESeverity Severity
        {
            get { return severity_; }
            set { severity_ = value; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Types.EReviewerType ReviewerType
        {
            get { return reviewerType_; }
            set { reviewerType_ = value; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string Reviewer
        {
            get { return reviewer_; }
            set { reviewer_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public EAlertPriority Priority
        {
            get { return priority_; }
            set { priority_ = value; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public pbc::RepeatedField<string> UserRoles => userRoles_;

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string EscalateComment
        {
            get { return escalateComment_; }
            set { escalateComment_ = pb::ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Bookmark Bookmark
        {
            get { return bookmark_; }
            set { bookmark_ = value; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as AlertState);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(AlertState other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(other, this)) return true;
            if (Guid != other.Guid) return false;
            if (Timestamp != other.Timestamp) return false;
            if (!object.Equals(NodeInfo, other.NodeInfo)) return false;
            if (!object.Equals(Camera, other.Camera)) return false;
            if (AlertId != other.AlertId) return false;
            if (Offset != other.Offset) return false;
            if (State != other.State) return false;
            if (Severity != other.Severity) return false;
            if (ReviewerType != other.ReviewerType) return false;
            if (Reviewer != other.Reviewer) return false;
            if (Priority != other.Priority) return false;
            if (!userRoles_.Equals(other.userRoles_)) return false;
            if (EscalateComment != other.EscalateComment) return false;
            if (!object.Equals(Bookmark, other.Bookmark)) return false;
            return object.Equals(_unknownFields, other._unknownFields);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            if (Guid.Length != 0) hash ^= Guid.GetHashCode();
            if (Timestamp.Length != 0) hash ^= Timestamp.GetHashCode();
            if (nodeInfo_ != null) hash ^= NodeInfo.GetHashCode();
            if (camera_ != null) hash ^= Camera.GetHashCode();
            if (AlertId.Length != 0) hash ^= AlertId.GetHashCode();
            if (Offset.Length != 0) hash ^= Offset.GetHashCode();
            if (State != Types.EState.StNone) hash ^= State.GetHashCode();
            if (Severity != Types.ESeverity.SvUnclassified) hash ^= Severity.GetHashCode();
            if (ReviewerType != Types.EReviewerType.RtSystem) hash ^= ReviewerType.GetHashCode();
            if (Reviewer.Length != 0) hash ^= Reviewer.GetHashCode();
            if (Priority != default(EAlertPriority)) hash ^= Priority.GetHashCode();
            hash ^= userRoles_.GetHashCode();
            if (EscalateComment.Length != 0) hash ^= EscalateComment.GetHashCode();
            if (bookmark_ != null) hash ^= Bookmark.GetHashCode();
            if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
            return hash;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString()
        {
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
        {
            if (Guid.Length != 0)
            {
                output.WriteRawTag(10);
                output.WriteString(Guid);
            }
            if (Timestamp.Length != 0)
            {
                output.WriteRawTag(18);
                output.WriteString(Timestamp);
            }
            if (nodeInfo_ != null)
            {
                output.WriteRawTag(26);
                output.WriteMessage(NodeInfo);
            }
            if (camera_ != null)
            {
                output.WriteRawTag(90);
                output.WriteMessage(Camera);
            }
            if (AlertId.Length != 0)
            {
                output.WriteRawTag(138, 1);
                output.WriteString(AlertId);
            }
            if (Offset.Length != 0)
            {
                output.WriteRawTag(146, 1);
                output.WriteString(Offset);
            }
            if (State != Types.EState.StNone)
            {
                output.WriteRawTag(168, 1);
                output.WriteEnum((int)State);
            }
            if (Severity != Types.ESeverity.SvUnclassified)
            {
                output.WriteRawTag(176, 1);
                output.WriteEnum((int)Severity);
            }
            if (ReviewerType != Types.EReviewerType.RtSystem)
            {
                output.WriteRawTag(184, 1);
                output.WriteEnum((int)ReviewerType);
            }
            if (Reviewer.Length != 0)
            {
                output.WriteRawTag(194, 1);
                output.WriteString(Reviewer);
            }
            if (Priority != default(EAlertPriority))
            {
                output.WriteRawTag(200, 1);
                output.WriteEnum((int)Priority);
            }
            userRoles_.WriteTo(ref output, _repeated_userRoles_codec);
            if (EscalateComment.Length != 0)
            {
                output.WriteRawTag(218, 1);
                output.WriteString(EscalateComment);
            }
            if (bookmark_ != null)
            {
                output.WriteRawTag(250, 1);
                output.WriteMessage(Bookmark);
            }
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            if (Guid.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(Guid);
            if (Timestamp.Length != 0) size += 1 + pb::CodedOutputStream.ComputeStringSize(Timestamp);
            if (nodeInfo_ != null) size += 1 + pb::CodedOutputStream.ComputeMessageSize(NodeInfo);
            if (camera_ != null) size += 1 + pb::CodedOutputStream.ComputeMessageSize(Camera);
            if (AlertId.Length != 0) size += 2 + pb::CodedOutputStream.ComputeStringSize(AlertId);
            if (Offset.Length != 0) size += 2 + pb::CodedOutputStream.ComputeStringSize(Offset);
            if (State != Types.EState.StNone) size += 2 + pb::CodedOutputStream.ComputeEnumSize((int)State);
            if (Severity != Types.ESeverity.SvUnclassified) size += 2 + pb::CodedOutputStream.ComputeEnumSize((int)Severity);
            if (ReviewerType != Types.EReviewerType.RtSystem) size += 2 + pb::CodedOutputStream.ComputeEnumSize((int)ReviewerType);
            if (Reviewer.Length != 0) size += 2 + pb::CodedOutputStream.ComputeStringSize(Reviewer);
            if (Priority != default(EAlertPriority)) size += 2 + pb::CodedOutputStream.ComputeEnumSize((int)Priority);
            size += userRoles_.CalculateSize(_repeated_userRoles_codec);
            if (EscalateComment.Length != 0) size += 2 + pb::CodedOutputStream.ComputeStringSize(EscalateComment);
            if (bookmark_ != null) size += 2 + pb::CodedOutputStream.ComputeMessageSize(Bookmark);
            if (_unknownFields != null) size += _unknownFields.CalculateSize();
            return size;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(AlertState other)
        {
            if (other == null)
            {
                return;
            }
            if (other.Guid.Length != 0) Guid = other.Guid;
            if (other.Timestamp.Length != 0) Timestamp = other.Timestamp;
            if (other.nodeInfo_ != null)
            {
                if (nodeInfo_ == null)
                {
                    NodeInfo = new NodeRef();
                }
                NodeInfo.MergeFrom(other.NodeInfo);
            }
            if (other.camera_ != null)
            {
                if (camera_ == null)
                {
                    Camera = new ComponentRef();
                }
                Camera.MergeFrom(other.Camera);
            }
            if (other.AlertId.Length != 0) AlertId = other.AlertId;
            if (other.Offset.Length != 0) Offset = other.Offset;
            if (other.State != Types.EState.StNone) State = other.State;
            if (other.Severity != Types.ESeverity.SvUnclassified) Severity = other.Severity;
            if (other.ReviewerType != Types.EReviewerType.RtSystem) ReviewerType = other.ReviewerType;
            if (other.Reviewer.Length != 0) Reviewer = other.Reviewer;
            if (other.Priority != default(EAlertPriority)) Priority = other.Priority;
            userRoles_.Add(other.userRoles_);
            if (other.EscalateComment.Length != 0) EscalateComment = other.EscalateComment;
            if (other.bookmark_ != null)
            {
                if (bookmark_ == null)
                {
                    Bookmark = new Bookmark();
                }
                Bookmark.MergeFrom(other.Bookmark);
            }
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                if ((tag & 7) == 4)
                {
                    return;
                }
                switch (tag)
                {
                    default:
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 10:
                        Guid = input.ReadString();
                        break;
                    case 18:
                        Timestamp = input.ReadString();
                        break;
                    case 26:
                        if (nodeInfo_ == null)
                        {
                            NodeInfo = new NodeRef();
                        }
                        input.ReadMessage(NodeInfo);
                        break;
                    case 90:
                        if (camera_ == null)
                        {
                            Camera = new ComponentRef();
                        }
                        input.ReadMessage(Camera);
                        break;
                    case 138:
                        AlertId = input.ReadString();
                        break;
                    case 146:
                        Offset = input.ReadString();
                        break;
                    case 168:
                        State = (Types.EState)input.ReadEnum();
                        break;
                    case 176:
                        Severity = (Types.ESeverity)input.ReadEnum();
                        break;
                    case 184:
                        ReviewerType = (Types.EReviewerType)input.ReadEnum();
                        break;
                    case 194:
                        Reviewer = input.ReadString();
                        break;
                    case 200:
                        Priority = (EAlertPriority)input.ReadEnum();
                        break;
                    case 210:
                        userRoles_.AddEntriesFrom(ref input, _repeated_userRoles_codec);
                        break;
                    case 218:
                        EscalateComment = input.ReadString();
                        break;
                    case 250:
                        if (bookmark_ == null)
                        {
                            Bookmark = new Bookmark();
                        }
                        input.ReadMessage(Bookmark);
                        break;
                }
            }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static class Types
        {
            public enum EReviewerType
            {
                [pbr::OriginalName("RT_SYSTEM")] RtSystem = 0,
                [pbr::OriginalName("RT_USER")] RtUser = 1,
                // Names the alert manager and the alert-state journal give the same two: no reviewer yet, or a person.
                [pbr::OriginalName("RT_SYSTEM", PreferredAlias = false)] Unspecified = 0,
                [pbr::OriginalName("RT_USER", PreferredAlias = false)] User = 1,
                [pbr::OriginalName("RT_USER", PreferredAlias = false)] Human = 1,
                [pbr::OriginalName("RT_USER", PreferredAlias = false)] Operator = 1,
            }

            public enum ESeverity
            {
                [pbr::OriginalName("SV_UNCLASSIFIED")] SvUnclassified = 0,
                [pbr::OriginalName("SV_FALSE")] SvFalse = 1,
                [pbr::OriginalName("SV_NOTICE")] SvNotice = 2,
                [pbr::OriginalName("SV_WARNING")] SvWarning = 3,
                [pbr::OriginalName("SV_ALARM")] SvAlarm = 4,
                // Names the alert-state filters give the same classes.
                [pbr::OriginalName("SV_UNCLASSIFIED", PreferredAlias = false)] Unclassified = 0,
                [pbr::OriginalName("SV_UNCLASSIFIED", PreferredAlias = false)] Unknown = 0,
                [pbr::OriginalName("SV_FALSE", PreferredAlias = false)] False = 1,
                [pbr::OriginalName("SV_NOTICE", PreferredAlias = false)] Notice = 2,
                [pbr::OriginalName("SV_WARNING", PreferredAlias = false)] Warning = 3,
                [pbr::OriginalName("SV_ALARM", PreferredAlias = false)] Alert = 4,
                // Names the alert texts give the classes whose comment the alert may require: a confirmed
                // alarm, a suspicious situation (warning), a false alarm.
                [pbr::OriginalName("SV_ALARM", PreferredAlias = false)] Confirmed = 4,
                [pbr::OriginalName("SV_WARNING", PreferredAlias = false)] Alarm = 3,
                [pbr::OriginalName("SV_FALSE", PreferredAlias = false)] FalseAlarm = 1,
                // The message board's names (119 MessageBoardController) for its red and yellow buttons
                [pbr::OriginalName("SV_ALARM", PreferredAlias = false)] VsaAlarm = 4,
                [pbr::OriginalName("SV_WARNING", PreferredAlias = false)] VsaAlert = 3,
                // The alert toolbar's names (133 SubstrateBottomToolbar) for its alarm, warning and false buttons
                [pbr::OriginalName("SV_ALARM", PreferredAlias = false)] SeverityAlarm = 4,
                [pbr::OriginalName("SV_WARNING", PreferredAlias = false)] SeverityWarning = 3,
                [pbr::OriginalName("SV_FALSE", PreferredAlias = false)] SeverityWeak = 1,
                // The alert thumbnails' name (119 ThumbnailBuilder) for the class they border green, as the boards' green button gives it
                [pbr::OriginalName("SV_FALSE", PreferredAlias = false)] Normal = 1,
            }

            public enum EState
            {
                [pbr::OriginalName("ST_NONE")] StNone = 0,
                [pbr::OriginalName("ST_WANT_REACTION")] StWantReaction = 1,
                [pbr::OriginalName("ST_WANT_PROCESSING")] StWantProcessing = 2,
                [pbr::OriginalName("ST_CLOSED")] StClosed = 3,
                // Names the alert manager gives the same states: waiting for a reaction, taken into review, closed.
                [pbr::OriginalName("ST_WANT_REACTION", PreferredAlias = false)] Pending = 1,
                [pbr::OriginalName("ST_WANT_PROCESSING", PreferredAlias = false)] Viewed = 2,
                [pbr::OriginalName("ST_WANT_PROCESSING", PreferredAlias = false)] Processed = 2,
                [pbr::OriginalName("ST_CLOSED", PreferredAlias = false)] Closed = 3,
                // Names the archive tracks give the open states: the alert has begun (waits for a reaction), the reaction is under way.
                [pbr::OriginalName("ST_WANT_REACTION", PreferredAlias = false)] Begin = 1,
                [pbr::OriginalName("ST_WANT_PROCESSING", PreferredAlias = false)] Reaction = 2,
                [pbr::OriginalName("ST_WANT_PROCESSING", PreferredAlias = false)] OnReview = 2,
                // older contract's name, for its callers (083 AlertEventFragmentCollection)
                [pbr::OriginalName("ST_NEED_INFORMATION")] NeedInformation = 4,
                // The alarm board's names for the same states (034 AlarmView).
                [pbr::OriginalName("ST_WANT_REACTION", PreferredAlias = false)] PENDING = 1,
                [pbr::OriginalName("ST_WANT_PROCESSING", PreferredAlias = false)] ON_REVIEW = 2,
                [pbr::OriginalName("ST_CLOSED", PreferredAlias = false)] CLOSED = 3,
                // The name the temperature and moment-search tracks give an event that has begun (083's track-data parts).
                [pbr::OriginalName("ST_WANT_REACTION", PreferredAlias = false)] EsActivated = 1,
            }
        }
    }
}
