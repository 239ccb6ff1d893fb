#region

using System;
using ConfiguratorInterface;
using omg.org.CORBA;
using garvito.ngp.Common.Serialization;
using TypeCode = omg.org.CORBA.TypeCode;

#endregion



namespace Offers
{
    #region Media source offers

    /// <summary>
    /// Represents a media source offer
    /// </summary>
    [Offer("IDL:garvito.ru/MMSS/SourceEndpoint:1.0", InterfaceName = "SourceEndpoint")]
    public class MediaSource : OfferBase
    {
        /// <summary>
        /// Media sources framerate
        /// </summary>
        [Property("framerate")]
        public int FrameRate = 0;
        /// <summary>
        /// Amount of memory reserved to buffer data received from the source
        /// </summary>
        [Property("buffering")]
        public int BufferSize = 0;
        /// <summary>
        /// Empty means "same as access_point".
        /// </summary>
        private string _origin = string.Empty;
        /// <summary>
        /// Source origin
        /// </summary>
        [Property("origin", true)]
        public string origin
        {
            // Falls back to access_point, which is only filled in during conversion. Before that
            // it returns the empty initial value.
            get { return (_origin == "" ? access_point : _origin); }
            set { _origin = value; }
        }
        /// <summary>
        /// Mimetype used in communication with the source
        /// </summary>
        [Property]
        public string mimetype = "application/data";

        /// <summary>
        /// Constructs a new instance of MediaSource
        /// </summary>
        public MediaSource() {}

        /// <summary>
        /// Constructs a new instance of MediaSource
        /// </summary>
        /// <param name="id">
        /// Offer identifier
        /// </param>
        /// <param name="friendlyNameFormatType">
        /// Format type of friendly name
        /// </param>
        /// <param name="origin">
        /// Source origin part of access point
        /// </param>
        /// <param name= "mimetype">
        /// Mimetype used in communication with the source
        /// </param>
        public MediaSource(string id, FriendlyNameFormatType friendlyNameFormatType, string origin, string mimetype)
            : base(id, friendlyNameFormatType)
        {
            // The raw field is set so that an empty origin keeps the fallback to access_point.
            _origin = origin;
            this.mimetype = mimetype;
        }

        /// <summary>
        /// Constructs a new instance of MediaSource
        /// </summary>
        /// <param name="id">
        /// Offer identifier
        /// </param>
        /// <param name="friendlyNameFormatType">
        /// Format type of friendly name
        /// </param>
        public MediaSource(string id, FriendlyNameFormatType friendlyNameFormatType)
            : base(id, friendlyNameFormatType) { }
    }

    /// <summary>
    /// Represents a video source offer
    /// </summary>
    [Offer("IDL:garvito.ru/MMSS/SourceEndpoint:1.0", InterfaceName = "SourceEndpoint")]
    public class VideoSource : MediaSource
    {
        #region Fields

        /// <summary>
        /// Specifies whether media is compressed before it's sent to MediaHub
        /// </summary>
        [Property]
        public bool compressed = false;
        /// <summary>
        /// Frame rate of video sent by the source (frames per second)
        /// </summary>
        [Property(Name = "fps", Mandatory = false)]
        public int? fps;
        /// <summary>
        /// Resolution of video sent by the source
        /// </summary>
        [Property(Name = "resolution", Mandatory = false)]
        public string resolution;
        /// <summary>
        /// Codec used to compress video sent by the source
        /// </summary>
        [Property(Name = "codec", Mandatory = false)]
        public string codec;
        /// <summary>
        /// The channel's comment and its user-given id (as ServiceOffer's friendly_id)
        /// </summary>
        [Property(Mandatory = false, IsWideString = true)]
        public string comment, friendly_id;

        #endregion



        #region Constructors

        /// <summary>
        /// Constructs a new instance of VideoSource
        /// </summary>
        public VideoSource()
            : this("application/video", false, string.Empty, string.Empty) {}

        /// <summary>
        /// Constructs a new instance of VideoSource
        /// </summary>
        /// <param name="mimetype">
        /// Communication MIME-type
        /// </param>
        /// <param name= "isCompressed">
        /// Denotes whether video is compressed
        /// </param>
        /// <param name= "origin">
        /// Media origin (source identifier)
        /// </param>
        public VideoSource(string mimetype, bool isCompressed, string origin)
            : this(mimetype, isCompressed, origin, string.Empty) { }

        /// <summary>
        /// Empty or null means Source falls back to origin.
        /// </summary>
        private string _source = string.Empty;
        /// <summary>
        /// Constructs a new instance of VideoSource
        /// </summary>
        /// <param name="mimetype">
        /// Communication MIME-type
        /// </param>
        /// <param name= "isCompressed">
        /// Denotes whether video is compressed
        /// </param>
        /// <param name= "origin">
        /// Media origin (source identifier)
        /// </param>
        /// <param name= "source">
        /// Associated logical source
        /// </param>
        public VideoSource(string mimetype, bool isCompressed, string origin, string source)
            : base("video", FriendlyNameFormatType.Extended,
                   origin, mimetype)
        {
            // base receives id "video" with the extended format, so the access point ends in
            // "SourceEndpoint.video".
            compressed = isCompressed;
            _source = source;
        }

        /// <summary>
        /// Constructs a new instance of VideoSource
        /// </summary>
        /// <param name="id">
        /// Offer identifier
        /// </param>
        /// <param name= "mimetype">
        /// Communication MIME-type
        /// </param>
        /// <param name= "isCompressed">
        /// Denotes whether video is compressed
        /// </param>
        /// <param name= "origin">
        /// Media origin (source identifier)
        /// </param>
        public VideoSource(string id, string mimetype, bool isCompressed, string origin)
            :
            this(id, mimetype, isCompressed, origin, string.Empty) { }

        /// <summary>
        /// Constructs a new instance of VideoSource
        /// </summary>
        /// <param name="id">
        /// Offer identifier
        /// </param>
        /// <param name= "mimetype">
        /// Communication MIME-type
        /// </param>
        /// <param name= "isCompressed">
        /// Denotes whether video is compressed
        /// </param>
        /// <param name= "origin">
        /// Media origin (source identifier)
        /// </param>
        /// <param name= "source">
        /// Associated logical source
        /// </param>
        public VideoSource(string id, string mimetype, bool isCompressed, string origin, string source)
            : base(id, FriendlyNameFormatType.Extended, origin, mimetype)
        {
            compressed = isCompressed;
            _source = source;
        }

        #endregion



        #region Properties

        /// <summary>
        /// Assosiated logical source (full object name)
        /// </summary>
        [Property(Name = "media_source", IsReference = true)]
        public string Source
        {
            get
            {
                // A two-step fallback: Source, then origin, then access_point. For example, with
                // nothing set, Source equals the access point built at conversion.
                return string.IsNullOrEmpty(_source) ? origin : _source;
            }
            set
            {
                _source = value;
            }
        } 

        #endregion
    }

    /// <summary>
    /// Represents an audio source offer
    /// </summary>
    [Offer("IDL:garvito.ru/MMSS/SourceEndpoint:1.0", InterfaceName = "SourceEndpoint")]
    public class AudioSource : MediaSource
    {
        /// <summary>
        /// Specifies whether media is compressed before it's sent to MediaHub
        /// </summary>
        [Property]
        public bool compressed = false;

        /// <summary>
        /// Constructs a new instance of AudioSource
        /// </summary>
        public AudioSource()
            : this("application/audio", false, string.Empty) { }

        /// <summary>
        /// Constructs a new instance of AudioSource
        /// </summary>
        /// <param name= "mimetype">
        /// Communication MIME-type
        /// </param>
        /// <param name= "originSource">
        /// Media origin (source identifier)
        /// </param>
        public AudioSource(string mimetype, string originSource)
            : this(mimetype, false, originSource) { }

        /// <summary>
        /// Constructs a new instance of AudioSource
        /// </summary>
        /// <param name= "mimetype">
        /// Communication MIME-type
        /// </param>
        /// <param name= "isCompressed">
        /// Denotes whether audio is compressed
        /// </param>
        /// <param name= "originSource">
        /// Media origin (source identifier)
        /// </param>
        public AudioSource(string mimetype, bool isCompressed, string originSource)
            : base("audio", FriendlyNameFormatType.Extended,
                   originSource, mimetype)
        {
            // id "audio" gives an access point ending in "SourceEndpoint.audio".
            compressed = isCompressed;
        }

        /// <summary>
        /// Constructs a new instance of AudioSource
        /// </summary>
        /// <param name= "id">
        /// Offer identifier
        /// </param>
        /// <param name= "mimetype">
        /// Communication MIME-type
        /// </param>
        /// <param name= "isCompressed">
        /// Denotes whether audio is compressed
        /// </param>
        /// <param name= "originSource">
        /// Media origin (source identifier)
        /// </param>
        public AudioSource(string id, string mimetype, bool isCompressed, string originSource)
            :
                base(id, FriendlyNameFormatType.Extended,
                     originSource, mimetype)
        {
            compressed = isCompressed;
        }
    }

    /// <summary>
    /// Represents a text source offer
    /// </summary>
    [Offer("IDL:garvito.ru/MMSS/SourceEndpoint:1.0", InterfaceName = "SourceEndpoint")]
    public class TextSource : MediaSource
    {
        /// <summary>
        /// The object that takes this text stream (full object name)
        /// </summary>
        [Property(Name = "consumer", IsReference = true, Mandatory = false)]
        public string Consumer;

        /// <summary>
        /// Constructs a new instance of TextSource
        /// </summary>
        public TextSource()
            : this("application/text", "") { }

        /// <summary>
        /// Constructs a new instance of TextSource
        /// </summary>
        /// <param name= "mimetype">
        /// Communication MIME-type
        /// </param>
        /// <param name= "originSource">
        /// Media origin (source identifier)
        /// </param>
        public TextSource(string mimetype, string originSource)
            : base("text", FriendlyNameFormatType.Extended,
                   originSource, mimetype) { }

        /// <summary>
        /// Constructs a new instance of TextSource
        /// </summary>
        /// <param name= "id">
        /// Offer identifier
        /// </param>
        /// <param name= "mimetype">
        /// Communication MIME-type
        /// </param>
        /// <param name= "originSource">
        /// Media origin (source identifier)
        /// </param>
        public TextSource(string id, string mimetype, string originSource)
            :
                base(id, FriendlyNameFormatType.Extended,
                     originSource, mimetype) { }
    }



    /// <summary>
    /// Represents an application source offer
    /// </summary>
    [Offer("IDL:garvito.ru/MMSS/SourceEndpoint:1.0", InterfaceName = "SourceEndpoint")]
    public class ApplicationDataSource : MediaSource
    {
        /// <summary>
        /// Data source identifier (is used to distinguish multiple sources of the same type)
        /// </summary>
        [Property]
        public int magic = 0;
        /// <summary>
        /// Data source identifier
        /// </summary>
        [Property(true)]
        public string data_supplier = null;

        /// <summary>
        /// Constructs a new instance of ApplicationDataSource
        /// </summary>
        public ApplicationDataSource()
        { }

        /// <summary>
        /// Constructs a new instance of ApplicationDataSource
        /// </summary>
        /// <param name= "id">
        /// Offer identifier
        /// </param>
        /// <param name="dataSupplier">
        /// Name of the server-side data supplier service
        /// </param>
        /// <param name="mimetype">
        /// Communication MIME-type
        /// </param>
        /// <param name="magic">
        /// Data source identifier
        /// </param>
        public ApplicationDataSource(string id, string dataSupplier, string mimetype, int magic)
            : base(id, FriendlyNameFormatType.Extended, string.Empty, mimetype)
        {
            // magic tells apart several sources of the same type under one object.
            this.magic = magic;
            data_supplier = dataSupplier;
        }

        /// <summary>
        /// Constructs a new instance of ApplicationDataSource whose data come from the given origin
        /// </summary>
        public ApplicationDataSource(string id, string dataSupplier, string mimetype, string origin)
            : base(id, FriendlyNameFormatType.Extended, origin, mimetype)
        {
            data_supplier = dataSupplier;
        }
    }
    #endregion



    #region Telemetry control offer

    /// <summary>
    /// Represents a telemetry control offer
    /// </summary>
    [Offer("IDL:garvito.ru/Equipment/Telemetry:1.0", InterfaceName = "TelemetryControl")]
    public class TelemetryControl : OfferBase
    {
        /// <summary>
        /// Constructs a new instance of offer
        /// </summary>
        public TelemetryControl() : base()
        { }

        /// <summary>
        /// Constructs a new instance of offer
        /// </summary>
        /// <param name= "id">
        /// Offer identifier
        /// </param>
        public TelemetryControl(string id)
            : base(id)
        { }

        /// <summary>
        /// The PTZ capabilities: flag bits per axis (1 continuous, 2 discrete, 4 direct, 8 one-push auto), speeds,
        /// steps, direct-position ranges and the preset count
        /// </summary>
        [Property(Mandatory = false)]
        public int supportsMoveFlags, supportsZoomFlags, supportsFocusFlags, supportsIrisFlags,
            panSpeed, tiltSpeed, panStep, tiltStep, directPanMinPosition, directPanMaxPosition, directTiltMinPosition, directTiltMaxPosition,
            zoomSpeed, zoomStep, directZoomMinPosition, directZoomMaxPosition, focusSpeed, focusStep, directFocusMinPosition, directFocusMaxPosition,
            irisSpeed, irisStep, directIrisMinPosition, directIrisMaxPosition, maximumPresetCount;
        [Property(Mandatory = false)]
        public bool supportsPresetTour, supportsAreaZoom, supportsPointMove, discreteOverContinuous;
    }

    #endregion



    #region State control offers

    /// <summary>
    /// Represents a state control offer
    /// </summary>
    [Offer("IDL:garvito.ru/Notification/StateControl:1.0", InterfaceName = "StateControl")]
    public class StateControl : OfferBase
    {
        #region Properties

        /// <summary>
        /// Specifies a default state
        /// </summary>
        [Property]
        public bool defaultState = false;

        /// <summary>
        /// The connector of the object the offer belongs to
        /// </summary>
        [Property(true)]
        public string connector = "-";

        #endregion



        #region Constructors

        /// <summary>
        /// Constructs a new instance of offer
        /// </summary>
        public StateControl() : base()
        {}

        /// <summary>
        /// Constructs a new instance of offer
        /// </summary>
        /// <param name= "id">
        /// Offer identifier
        /// </param>
        /// <param name= "defaultState">
        /// Default state
        /// </param>
        public StateControl(string id, bool defaultState)
            : base(id)
        {
            // Via OfferBase(string), this also selects the extended friendly-name format.
            this.defaultState = defaultState;
        }

        /// <summary>
        /// Constructs a new instance of offer
        /// </summary>
        /// <param name= "id">
        /// Offer identifier
        /// </param>
        /// <param name= "defaultState">
        /// Default state
        /// </param>
        /// <param name= "connector">
        /// controlled object connector
        /// </param>
        public StateControl(string id, bool defaultState, string connector)
            : base(id)
        {
            // connector replaces the "-" default only when this overload is used.
            this.defaultState = defaultState;
            this.connector = connector;
        }

        #endregion
    }

    /// <summary>
    /// Represents a relay state control offer
    /// </summary>
    [Offer("IDL:garvito.ru/Notification/StateControl:1.0", InterfaceName = "StateControl")]
    public class RelayStateControl : StateControl
    {
        #region Constructor

        /// <summary>
        /// Constructs a new instance of offer
        /// </summary>
        /// <param name= "id">
        /// Offer identifier
        /// </param>
        /// <param name= "defaultState">
        /// Default state
        /// </param>
        public RelayStateControl(string id, bool defaultState)
            : base(id, defaultState){}

        /// <summary>
        /// Constructs a new instance of offer
        /// </summary>
        /// <param name= "id">
        /// Offer identifier
        /// </param>
        /// <param name= "defaultState">
        /// Default state
        /// </param>
        /// <param name= "connector">
        /// controlled object connector
        /// </param>
        public RelayStateControl(string id, bool defaultState, string connector)
            : base(id, defaultState, connector){}

        #endregion
    }

    /// <summary>
    /// Represents an audio notifier state control offer
    /// </summary>
    [Offer("IDL:garvito.ru/Notification/StateControl:1.0", InterfaceName = "StateControl")]
    public class AudioNotifierStateControl : StateControl
    {
        #region Constructor

        /// <summary>
        /// Constructs a new instance of offer
        /// </summary>
        /// <param name= "id">
        /// Offer identifier
        /// </param>
        /// <param name= "defaultState">
        /// Default state
        /// </param>
        public AudioNotifierStateControl(string id, bool defaultState)
            : base(id, defaultState){}

        #endregion
    }

    /// <summary>
    /// Represents a PTZ tour state control offer
    /// </summary>
    [Offer("IDL:garvito.ru/Notification/StateControl:1.0", InterfaceName = "StateControl")]
    public class PtzTourStateControl : StateControl
    {
        #region Properties

        /// <summary>
        /// The name of the telemetry control PTZ camera has
        /// </summary>
        [Property(true)]
        public string telemetryControl;

        #endregion



        #region Constructor

        /// <summary>
        /// Constructs a new instance of offer
        /// </summary>
        /// <param name= "id">
        /// Offer identifier
        /// </param>
        /// <param name= "defaultState">
        /// Default state
        /// </param>
        /// <param name= "connector">
        /// controlled object connector
        /// </param>
        /// <param name="telemetryControl">The name of the telemetry control PTZ camera has</param>
        public PtzTourStateControl(string id, bool defaultState, string connector, string telemetryControl)
            : base(id, defaultState, connector)
        {
            // The two-argument StateControl overload is not reachable from here. connector is
            // always passed explicitly.
            this.telemetryControl = telemetryControl;
        }

        #endregion
    }

    #endregion



    #region Identifiable offer

    /// <summary>
    /// Represents an identifiable offer
    /// </summary>
    [Offer("IDL:omg.org/CORBA/Object:1.0", Name = "Identifiable")]
    public class IdentifiableOffer : OfferBase
    {
        /// <summary>
        /// GUID of the object
        /// </summary>
        [Property]
        public string guid;

        /// <summary>
        /// Constructs a new instance of offer
        /// </summary>
        public IdentifiableOffer()
            : this(Guid.NewGuid().ToString())
        { }

        /// <summary>
        /// Constructs a new instance of offer
        /// </summary>
        /// <param name= "guid">
        /// GUID of the object
        /// </param>
        public IdentifiableOffer(string guid)
        {
            // id stays empty, so with no InterfaceName the access point is the object name
            // followed by "/".
            this.guid = guid;
        }
    }

    #endregion



    #region Business layer association offer

    /// <summary>
    /// Represents an business layer association offer
    /// </summary>
    [Offer("IDL:omg.org/CORBA/Object:1.0", Name = "BusinessLayerAssociation")]
    public class BusinessLayerAssociationOffer : IdentifiableOffer
    {
        /// <summary>
        /// Constructs a new instance of offer
        /// </summary>
        public BusinessLayerAssociationOffer()
            : this(Guid.NewGuid().ToString())
        { }

        /// <summary>
        /// Constructs a new instance of offer
        /// </summary>
        public BusinessLayerAssociationOffer(string guid)
            : base(guid)
        { }
    }

    /// <summary>
    /// Represents an Logical camera association offer
    /// </summary>
    [Offer("IDL:omg.org/CORBA/Object:1.0", Name = "LogicalCameraAssociation")]
    public class LogicalCameraAssociationOffer : BusinessLayerAssociationOffer
    {


        /// <summary>
        /// The identifier of the camera used in association
        /// </summary>
        [Property(true)]
        public string camera_origin;
        /// <summary>
        /// Associated object identifier
        /// </summary>
        [Property(true)]
        public string target;

        /// <summary>
        /// Constructs a new instance of offer
        /// </summary>
        /// <param name="camera_origin">The identifier of the camera used in association</param>
        /// <param name="target">Associated object identifier</param>
        public LogicalCameraAssociationOffer(string camera_origin, string target)
            : this(Guid.NewGuid().ToString(), camera_origin, target)
        { }

        /// <summary>
        /// Constructs a new instance of offer
        /// </summary>
        /// <param name="guid">GUID of the association</param>
        /// <param name="camera_origin">The identifier of the camera used in association</param>
        /// <param name="target">Associated object identifier</param>
        public LogicalCameraAssociationOffer(string guid, string camera_origin, string target)
            : base(guid)
        {
            // Both fields are emitted with PropertyAttribute(true), alongside the inherited guid.
            this.camera_origin = camera_origin;
            this.target = target;
        }
    }

    #endregion




    #region VMDA Database offer

    /// <summary>
    /// Represents a VMDA Database offer
    /// </summary>
    [Offer("IDL:garvito.ru/vmda/Database:1.0", InterfaceName = "Database")]
    public class VMDA_DB : OfferBase
    {
        /// <summary>
        /// Constructs a new instance of offer
        /// </summary>
        public VMDA_DB()
            : base()
        { }
    }

    #endregion



    #region Event services offers

    /// <summary>
    /// Defines the base for Event services offers
    /// </summary>
    public class EventBase : OfferBase
    {
        #region Properties

        /// <summary>
        /// Denotes whether the service is able to process additional event types
        /// </summary>
        [Property]
        public bool expandable;
        /// <summary>
        /// Types of events the service is able to process
        /// </summary>
        [Property]
        public string[] event_types;

        #endregion



        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="expandable">
        /// Denotes whether the service is able to process additional event types
        /// </param>
        /// <param name="event_types">
        /// Types of events the service is able to process
        /// </param>
        public EventBase(bool expandable, string[] event_types)
        {
            // event_types is stored as passed. A null array is dropped at conversion because the
            // property is not mandatory.
            this.expandable = expandable;
            this.event_types = event_types;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="expandable">
        /// Denotes whether the service is able to process additional event types
        /// </param>
        /// <param name="cont">
        /// TypeCode container to be copied to event_types
        /// </param>
        public EventBase(bool expandable, TypeCodeContainer cont)
        {
            this.expandable = expandable;
            // Stores repository ids of the container's type codes, in container order.
            TypeCode[] tcs = cont.TypeCodes;
            event_types = new string[tcs.Length];
            for (int i = 0; i < tcs.Length; i++)
            {
                event_types[i] = tcs[i].id();
            }
        }

        #endregion
    }

    /// <summary>
    /// Defines the Event Consumer service offer
    /// </summary>
    [Offer("IDL:garvito.ru/Notification/EventConsumer:1.0", Name = "EventConsumer", InterfaceName = "EventConsumer")]
    public class EventConsumer : EventBase
    {
        #region Properties

        /// <summary>
        /// Denotes whether the service is able to forward notifications to another services
        /// </summary>
        [Property]
        public bool forwardable;

        #endregion



        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="forwardable">
        /// Denotes whether the service is able to forward notifications to another services
        /// </param>
        /// <param name="expandable">
        /// Denotes whether the service is able to process additional event types
        /// </param>
        /// <param name="event_types">
        /// Types of events the service is able to process
        /// </param>
        public EventConsumer(bool forwardable, bool expandable, params string[] event_types)
            : base(expandable, event_types)
        {
            // With params, omitting event types gives an empty array, not null, so an empty
            // sequence is still emitted.
            this.forwardable = forwardable;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="forwardable">
        /// Denotes whether the service is able to forward notifications to another services
        /// </param>
        /// <param name="expandable">
        /// Denotes whether the service is able to process additional event types
        /// </param>
        /// <param name="cont">
        /// TypeCode container with event types
        /// </param>
        public EventConsumer(bool forwardable, bool expandable, TypeCodeContainer cont)
            : base(expandable, cont)
        {
            // Event types come from the type codes' repository ids.
            this.forwardable = forwardable;
        }

        #endregion
    }

    #endregion
}
