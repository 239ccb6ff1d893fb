/*
 * Models one video channel of a device as a configurable unit and publishes its enabled streams
 * and detectors as trading offers. The constructor looks up the channel's existing offer to seed
 * its names, indexes the device type's streamings by name, then assigns a streaming to each of the
 * four stream roles. Role assignments live in _streamingNames, keyed by NGPStreamIdEnum.
 * GetVideoStreamings, EnumerateVideoStreamings, GetOffers and GetUid all read these assignments in
 * enum order. UpdateStreamingCount and UpdateGenericProperties rebuild the index after the type
 * changes, carrying each role's selection across by StreamId.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ConfiguratorInterface;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.DeviceConfiguration;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Generic;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
using omg.org.CosTrading;
using garvito.ngp.Common;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.Terms;
using DeviceInfo = Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
  public sealed class VideoChannelUnit : GenericBaseUnit
  {
    /// <summary>
    /// Selected streaming name for each stream role. A null, empty or localized "disabled" name
    /// means the role is off, as tested by isADisabledStreamName.
    /// </summary>
    private Dictionary<NGPStreamIdEnum, string> _streamingNames = new Dictionary<NGPStreamIdEnum, string>(Enum.GetValues(typeof(NGPStreamIdEnum)).Length);

    /// <summary>
    /// Stream roles in the order every role-ordered enumeration uses. EnumerateVideoStreamings
    /// pairs values with GetVideoStreamings output by this order, and getVideoStreamOfferByIdx uses
    /// the numeric value as a position.
    /// </summary>
    public enum NGPStreamIdEnum : int
    {
      RegistrationStream      = 0, // MngVideoStreams.registration_stream
      RepresentationStream    = 1, // MngVideoStreams.representation_stream
      HighResAuxRawStream     = 2,  // MngVideoStreams.hires_aux_raw_stream
      LowResAuxRawStream      = 3   // MngVideoStreams.lowres_aux_raw_stream
    };
    
    private readonly int _channelId;
    /// <summary>
    /// Name chosen for the registration role by initVideoStreams. The representation role falls
    /// back to it when no separate streaming can be assigned.
    /// </summary>
    private string _defaultVideoStreaming;

    /// <summary>
    /// All known streamings keyed by name. Entries survive rebuilds unless removed explicitly, so
    /// their settings persist.
    /// </summary>
    private readonly Dictionary<string, VideoStreaming> _videoStreamings;
    /// <summary>
    /// Streamings that may serve as auxiliary raw streams, in device-type order. Element 0 seeds
    /// the high-res role and element 1 seeds the low-res role.
    /// </summary>
    private VideoStreaming[] _allAvailableAuxRawStreamings;
    
    private readonly UnitCollection<DeviceDetectorUnit> _detectorCollection;
    /// <summary>
    /// Keys of detectors removed from the collection, in the form "DetectorTypeName.OrderNum". A
    /// later re-add takes its key back out.
    /// </summary>
    private readonly List<string> _removedDetectors = new List<string>();
    private bool _isMultyStreamAvailable;

    public const string PROPERTY_NAME_REGISTRATION_STREAMING_NAME = "RegistrationStreamingName";
    public const string PROPERTY_NAME_REGISTRATION_STREAMING = "RegistrationStreaming";
    public const string PROPERTY_NAME_REPRESENTATION_STREAMING_NAME = "RepresentationStreamingName";
    public const string PROPERTY_NAME_REPRESENTATION_STREAMING = "RepresentationStreaming";
    public const string PROPERTY_NAME_HIGHRES_AUX_RAW_STREAMING_NAME = "HighResAuxRawStreamingName";
    public const string PROPERTY_NAME_HIGHRES_AUX_RAW_STREAMING = "HighResAuxRawStreaming";
    public const string PROPERTY_NAME_LOWRES_AUX_RAW_STREAMING_NAME = "LowResAuxRawStreamingName";
    public const string PROPERTY_NAME_LOWRES_AUX_RAW_STREAMING = "LowResAuxRawStreaming";

    private readonly DeviceUnit _deviceUnit;
    /// <summary>
    /// Kept so dispose can unsubscribe the same delegate that initDetectors attached.
    /// </summary>
    private CollectionChangeEventHandler _detectorsChangedHandler;

    

    private readonly bool _ipServer;

    internal VideoChannelUnit(DeviceUnit deviceUnit, VideoSourceType videoSourceType, bool ipServer, bool enabled)
      : base(deviceUnit, videoSourceType)
    {
      base.Enabled = enabled;
      _channelId = videoSourceType.Index;
      // Looks up the offer already registered for this channel's origin access point. If one
      // exists, it provides the initial display name, comment and friendly id.
      var offer = deviceUnit.TradingHelper.GetOneApplicationOfferByAccessPoint(
          ThOfferType.Make("VideoSource"), OriginAccessPoint());
      if (offer != null)
      {
        DisplayNameShort = deviceUnit.DisplayNameShort;
        // First throws if the offer lacks a friendly-name property. The comment and friendly id
        // below fall back to empty strings when their value is null.
        DisplayName      = offer.Value.properties.First(p => p.name.Equals(OffersPropertyNames.PropertyName.FRIENDLY_NAME, StringComparison.Ordinal)).value.Value.ToString();
        Comment          = offer.Value.properties.FirstOrDefault(p => p.name.Equals(OffersPropertyNames.PropertyName.COMMENT, StringComparison.Ordinal)).value?.Value.ToString() ?? String.Empty;
        FriendlyId       = offer.Value.properties.FirstOrDefault(p => p.name.Equals(OffersPropertyNames.PropertyName.FRIENDLY_ID, StringComparison.Ordinal)).value?.Value.ToString() ?? String.Empty;
      }

      // A "channelCustomName" property, when the unit exposes one, overrides the name taken from
      // the offer.
      var prop = SafeTypeDescriptor.Find(this, "channelCustomName");
      if (prop != null)
        DisplayName = (string)prop.GetValue(this);

      BaseUnitType = videoSourceType;

      _deviceUnit    = GuardBl.ArgumentNotNull(deviceUnit, "deviceUnit");
      _ipServer      = ipServer;

      StreamingCount = videoSourceType.VideoStreams.Values.Length;

      _videoStreamings       = new Dictionary<string, VideoStreaming>(StreamingCount);
      _detectorCollection    = (UnitCollection<DeviceDetectorUnit>)Detectors;
      _isMultyStreamAvailable = videoSourceType.VideoStreams.Values.Length > 1;

      // Must run before the aux checks below, because it fills _allAvailableAuxRawStreamings.
      buildVideoStreamingsIndexFromRepo();

      // Seeds each role with a StreamId: 0 for registration, 1 for representation, and the first
      // two aux-capable streamings for the aux roles. -1 marks an aux role with no candidate, so
      // initVideoStreams disables it unless some streaming reports that id. For example, with one
      // aux-capable streaming of id 2, the map is {0, 1, 2, -1}.
      var streamingIndexByStreamType = new Dictionary<NGPStreamIdEnum, int>(Enum.GetValues(typeof(NGPStreamIdEnum)).Length);
      streamingIndexByStreamType[NGPStreamIdEnum.RegistrationStream] = 0;
      streamingIndexByStreamType[NGPStreamIdEnum.RepresentationStream] = 1;
      streamingIndexByStreamType[NGPStreamIdEnum.HighResAuxRawStream] = isThereAtLeastOneAuxRawStreamingAvailable() ? _allAvailableAuxRawStreamings[0].StreamId : -1;
      streamingIndexByStreamType[NGPStreamIdEnum.LowResAuxRawStream] = areThereMoreThanOneAuxRawStreamingsAvailable() ? _allAvailableAuxRawStreamings[1].StreamId : -1;
      // Only this first call passes setupDualStream, so default resolutions are chosen once, at
      // construction.
      initVideoStreams(streamingIndexByStreamType, true);
      
      

      initDetectors();
    }

    [Browsable(false)]
    // ReSharper disable once MemberCanBePrivate.Global
    public bool IsMultyStreamAvailable
    {
      get
      {
        return _isMultyStreamAvailable;
      }
    }

    private static bool isADisabledStreamName(string name)
    {
      // Treats null, empty and the localized "disabled" label alike as an unselected stream.
      return string.IsNullOrEmpty(name) || LocalizedResources.StreamUnit_Disabled == name;
    }

    public VideoStreaming GetVideoStreaming(string name)
    {
      VideoStreaming ret = null;
      // Returns null for disabled names and for names not in the index, so callers need only a
      // null check.
      return isADisabledStreamName(name) || !_videoStreamings.TryGetValue(name, out ret) ? null : ret;
    }

    protected override IDictionary<string, IEnumerable<Attribute>> GetAdditionalAttributes(Parser.DeviceInfo.UnitType unitType)
    {
      var adds = base.GetAdditionalAttributes(unitType);

      // Device-type properties that have no attributes yet are placed under the video streaming
      // category in the property grid.
      IList<Attribute> camAttr = new List<Attribute>
      {
        new LocalizedCategoryAttribute("Category_VideoStreaming")
      };

      foreach (var property in unitType.Properties.Values.Where(p => !adds.ContainsKey(p.LocalizationKey)))
        adds.Add(property.LocalizationKey, camAttr);

      return adds;
    }

    private string videoSourceId(NGPStreamIdEnum id)
    {
        // Builds the per-role source id. For example, channel 2 in the representation role gives
        // "video:2:1".
        return string.Format("video:{0}:{1}", ChannelId, (ushort)id);
    }

    internal string OriginAccessPoint()
    {
        // The access point is always built from the registration role, e.g.
        // "<uid>/SourceEndpoint.video:2:0". Every stream offer from buildOffer carries this same
        // origin.
        return string.Format("{0}/SourceEndpoint.{1}", NgpApplication.GetUid(), videoSourceId(NGPStreamIdEnum.RegistrationStream));
    }

    private string lowQualityAccessPoint()
    {
      // Uses the origin endpoint when the enumeration yields at most one entry; otherwise uses the
      // representation role's endpoint.
      if (GetVideoStreamings().ToList().Count <= 1)
          return OriginAccessPoint();

        return string.Format("{0}/SourceEndpoint.{1}", NgpApplication.GetUid(), videoSourceId(NGPStreamIdEnum.RepresentationStream));
    }

    private Offers.VideoSource buildOffer(VideoStreaming.Enabler vsi, NGPStreamIdEnum streamTypeId)
    {
      // A disabled enabler produces no offer. GetOffers skips it, and getVideoStreamOfferByIdx
      // returns null.
      if (!vsi.Enabled)
        return null;
        
      var               vendorVs      = vsi.Stream;
      var               sourceId      = videoSourceId(streamTypeId);
      var               codec         = vendorVs.GetVideoCodec();
      // Raw codecs are published as "video/raw" and are not prioritized. Any other codec is
      // published as "video/<codec>" and is prioritized.
      var               isCodecRaw    = VideoHelpers.IsRawCodec(codec, BaseUnitType.Driver);
      var               is_prioritized = !isCodecRaw;

      var xVideoSource = new Offers.VideoSource(sourceId, "video/" + (isCodecRaw ? "raw" : codec), is_prioritized, OriginAccessPoint());

      xVideoSource.fps = vendorVs.GetFPS();
      xVideoSource.resolution = vendorVs.GetResolution();
      xVideoSource.friendly_name = DisplayNameLong;
      xVideoSource.comment = Comment;
      xVideoSource.friendly_id = FriendlyId;

      // The low-res aux stream names the representation stream as its source. Every other role
      // keeps the Source the constructor set.
      if (NGPStreamIdEnum.LowResAuxRawStream == streamTypeId)
        xVideoSource.Source = videoSourceId(NGPStreamIdEnum.RepresentationStream);

      return xVideoSource;
    }

    public override OfferBase[] GetOffers()
    {
      var list = new List<OfferBase>();

      // Stream offers come first, in role order, followed by each detector's offers.
      EnumerateVideoStreamings((streamTypeId, vsi) => 
      {
        var offer = buildOffer(vsi, streamTypeId);
        if (null != offer)
          list.Add(offer);

        return VideoStreamingEnumerationResult.ProceedToNext;
      });

      foreach (var detector in Detectors)
        list.AddRange(detector.GetOffers());

      return list.ToArray();
    }

    private Offers.VideoSource getVideoStreamOfferByIdx(NGPStreamIdEnum streamIdx)
    {
      // Relies on GetVideoStreamings yielding one entry per role in enum order, so skipping
      // (int)streamIdx lands on that role.
      var enab = GetVideoStreamings().Skip((int)streamIdx).FirstOrDefault();
      
      if (null == enab)
        return null;

      return buildOffer(enab, streamIdx);
    }

    public override string GetUid()
    {
      // The registration enabler is always created with Enabled true, so buildOffer does not drop
      // it for being disabled.
      return getVideoStreamOfferByIdx(NGPStreamIdEnum.RegistrationStream).Source;
    }

    private VideoStreaming createFakeStreaming()
    {
      // Placeholder streaming with index -1. It is never added to _videoStreamings and is only
      // wrapped in a disabled enabler to keep role positions aligned.
      return new VideoStreaming(this, new Parser.DeviceInfo.UnitType(BaseUnitType.Driver, "videoStreaming", null, BaseUnitType.LocalizationKey, -1), false, null);      
    }

    private bool equalsDefaultValue<T>(T value)
    {
      // Works as a "nothing found" test for FirstOrDefault results that are value types such as
      // KeyValuePair.
      return EqualityComparer<T>.Default.Equals(value, default(T));
    }

    private bool isStreamDisabledBecauseAnotherOneIsConfiguredToTheSameStreaming(NGPStreamIdEnum streamIdx)
    {
      if (NGPStreamIdEnum.RegistrationStream == streamIdx)
        return false;

      // A role counts as a duplicate when any lower-numbered role already holds the same name. For
      // example, with registration "A", representation "A" and high-res "B", representation is
      // disabled and high-res is not. Registration can never be a duplicate.
      return !equalsDefaultValue(_streamingNames.FirstOrDefault((kv) => (kv.Key < streamIdx) && (kv.Value == _streamingNames[streamIdx])));
    }

    private bool isThereAtLeastOneAuxRawStreamingAvailable()
    {
      return 0 != _allAvailableAuxRawStreamings.Length;
    }

    private bool areThereMoreThanOneAuxRawStreamingsAvailable()
    {
      return 1 < _allAvailableAuxRawStreamings.Length;
    }

    public bool IsVideoStreamingEnabled(NGPStreamIdEnum streamId)
    {
      // A role is enabled only when its name is selected and no earlier role has already taken the
      // same streaming.
      return !isADisabledStreamName(_streamingNames[streamId]) && !isStreamDisabledBecauseAnotherOneIsConfiguredToTheSameStreaming(streamId);
    }

    // ReSharper disable once MemberCanBePrivate.Global
    public IEnumerable<VideoStreaming.Enabler> GetVideoStreamings()
    { 
      // we have at least two streams: registration & representation
      yield return new VideoStreaming.Enabler(GetVideoStreaming(_streamingNames[NGPStreamIdEnum.RegistrationStream]), true);
      yield return new VideoStreaming.Enabler(GetVideoStreaming(_streamingNames[NGPStreamIdEnum.RepresentationStream]), 
                                              !isStreamDisabledBecauseAnotherOneIsConfiguredToTheSameStreaming(NGPStreamIdEnum.RepresentationStream));
      // An aux role whose name resolves to no streaming gets a disabled placeholder instead of
      // being skipped, so the output keeps exactly four positions.
      var vs = GetVideoStreaming(_streamingNames[NGPStreamIdEnum.HighResAuxRawStream]);
      if (null == vs)
        yield return new VideoStreaming.Enabler(createFakeStreaming(), false);
      else
        yield return new VideoStreaming.Enabler(vs, !isStreamDisabledBecauseAnotherOneIsConfiguredToTheSameStreaming(NGPStreamIdEnum.HighResAuxRawStream));

      vs = GetVideoStreaming(_streamingNames[NGPStreamIdEnum.LowResAuxRawStream]);
      if (null == vs)
        yield return new VideoStreaming.Enabler(createFakeStreaming(), false);
      else
        yield return new VideoStreaming.Enabler(vs, !isStreamDisabledBecauseAnotherOneIsConfiguredToTheSameStreaming(NGPStreamIdEnum.LowResAuxRawStream));
    }

      public enum VideoStreamingEnumerationResult { ProceedToNext, Stop }

      public delegate VideoStreamingEnumerationResult FProcessVideoStreaming(NGPStreamIdEnum streamTypeId, VideoStreaming.Enabler vsi);

      /// <summary>
      /// Calls proc for each role paired with its enabler. Enum.GetValues returns the values
      /// sorted, so the pairing follows 0..3. Returns true only if proc asked to stop, and false
      /// after visiting all of them.
      /// </summary>
      public bool EnumerateVideoStreamings(FProcessVideoStreaming proc)
    { 
      // we have at least two streams: registration & representation
      var it = Enum.GetValues(typeof(NGPStreamIdEnum)).Cast<NGPStreamIdEnum>().GetEnumerator();

      foreach (var vsi in GetVideoStreamings())
      {
        if (!it.MoveNext())
          break;

        if (VideoStreamingEnumerationResult.Stop == proc(it.Current, vsi))
          return true;
      }

      return false;
    }

    public IEnumerable<VideoStreaming> GetAllVideoStreamings()
    { 
      return _videoStreamings.Values;
    }

    [Browsable(false)]
    [DeviceConfiguration.MetaParameter("streamingCount")]
    public int StreamingCount { get; set; }

    // ReSharper disable once MemberCanBePrivate.Global
    public IEnumerable<VideoStreaming> GetAuxRawVideoStreamings()
    {
      return _allAvailableAuxRawStreamings;
    }

    #region Видимые свойства

    [LocalizedCategory("Category_ObjectSettings")]
    [LocalizedDisplayName("VideoChannelUnit_ChannelId")]
    [LocalizedDescription("VideoChannelUnit_ChannelIdDescription")]
    public int ChannelId
    {
      get { return _channelId; }
    }


    [Browsable(false)]
    // ReSharper disable once MemberCanBePrivate.Global
    public bool IsIpServer
    {
      get { return _ipServer; }
    }

    [LocalizedCategory("Category_BasicSettings")]
    [LocalizedDisplayName("VideoChannelUnit_Enabled")]
    [LocalizedDescription("VideoChannelUnit_EnabledDescription")]
    public override bool Enabled
    {
      get { return base.Enabled; }
      set
      {
        // Setting the current value again does nothing and runs no license check.
        if (base.Enabled != value)
        {
          var isOk = false;
          // Channels on multi-channel devices first try the "DeviceNVR16" feature, reserving one
          // unit when enabling and releasing one when disabling. If that fails, or the device has
          // only one channel, "DeviceIpint" is tried the same way. The change is applied only if
          // one of the checks succeeds.
          if (this._deviceUnit.VideoChannels.Count > 1)
          {
            if (value)
              isOk = this._deviceUnit.LicenseRestrictionChecker.CheckFeatureRestrictionExSafe(this.GetUid(), "DeviceNVR16", 1, this._deviceUnit.Vendor);
            else
              isOk = this._deviceUnit.LicenseRestrictionChecker.CheckFeatureRestrictionExSafe(this.GetUid(), "DeviceNVR16", -1, this._deviceUnit.Vendor);
          }

          if (!isOk)
          {
              if (value)
                  isOk = this._deviceUnit.LicenseRestrictionChecker.CheckFeatureRestrictionExSafe(this.GetUid(), "DeviceIpint", 1, this._deviceUnit.Vendor);
              else
                  isOk = this._deviceUnit.LicenseRestrictionChecker.CheckFeatureRestrictionExSafe(this.GetUid(), "DeviceIpint", -1, this._deviceUnit.Vendor);

          }

          if (isOk)
            base.Enabled = value;
        }
      }
    }

    [LocalizedCategory("Category_BasicSettings")]
    [LocalizedDisplayName("VideoChannelUnit_DisplayName")]
    [LocalizedDescription("VideoChannelUnit_DisplayNameDescription")]
    public override string DisplayName
    {
      get
      {
        return base.DisplayName;
      }
      set
      {
        base.DisplayName = value;
      }
    }

    private string _comment;

    [LocalizedCategory("Category_BasicSettings")]
    [LocalizedDisplayName("VideoChannelUnit_Comment")]
    [LocalizedDescription("VideoChannelUnit_CommentDescription")]
    public string Comment
    {
      get
      {
        return _comment;
      }
      set
      {
        // Raises a change notification and marks the unit dirty only when the text actually
        // changes. FriendlyId below follows the same pattern.
        if(_comment != value)
        {
          _comment = value;
          OnPropertyChanged(OffersPropertyNames.PropertyName.COMMENT);
          SetDirty();
        }
      }
    }

    private string _friendly_id;

    [LocalizedCategory("Category_BasicSettings")]
    [LocalizedDisplayName("Device_DisplayNameShort")]
    [LocalizedDescription("Device_DisplayNameShortDescription")]
    [VariableBrowsableAttribute("IsIpServer")]
    public string FriendlyId
    {
      get
      {
        return _friendly_id;
      }
      set
      {
        if (_friendly_id != value)
        {
          _friendly_id = value;
          OnPropertyChanged(OffersPropertyNames.PropertyName.FRIENDLY_ID);
          SetDirty();
        }
      }
    }

    [Browsable(false)]
    public override string DisplayNameShort
    {
      get
      {
        return base.DisplayNameShort;
      }
      set
      {
        base.DisplayNameShort = value;
      }
    }

    [Browsable(false)]
    public string ServerId
    {
      // For example, server "srv1" with channel 3 gives "srv1.3".
      get { return string.Format("{0}.{1}", _deviceUnit.ServerId, ChannelId); }
    }

    #region Streaming
    [LocalizedCategory("Category_VideoStreaming")]
    [VariableValueEnumAttribute("StreamingNameEnum")]
    [RefreshProperties(RefreshProperties.All)]
    [VariableExpandedProperties("RegistrationStreamingExpanded")]
    [LocalizedDisplayName("VideoChannelUnit_RegistrationStreamingName")]
    [LocalizedDescription("VideoChannelUnit_RegistrationStreamingNameDescription")]
    public string RegistrationStreamingName
    {
      get
      {
        return _streamingNames[NGPStreamIdEnum.RegistrationStream];
      }
      set
      {
        // Accepts any name without validation and flags the device for restart. Enablement checks
        // for the other roles are then recomputed from the new name.
        if (_streamingNames[NGPStreamIdEnum.RegistrationStream] != value)
        {
          _streamingNames[NGPStreamIdEnum.RegistrationStream] = value;
          OnPropertyChanged(PROPERTY_NAME_REGISTRATION_STREAMING_NAME);
          OnPropertyChanged(PROPERTY_NAME_REGISTRATION_STREAMING);
          SetDirty();
          if (_deviceUnit != null)
          {
            _deviceUnit.IsRestartRequired = true;
          }
        }
      }
    }

    internal VideoStreaming GetStreamingById(int id)
    {
      // Linear search by StreamId. Returns null when no streaming matches, including for the -1
      // marker when no streaming has that id.
      foreach (var vs in _videoStreamings.Values)
      {
        if (vs.StreamId == id)
          return vs;
      }
      return null;
    }

    [Browsable(false)]
    public ISettings RegistrationStreamingExpanded
    {
      get
      {
        // Exposes the selected streaming's settings for the expanded grid view, or null when the
        // role is disabled or unknown. The other *Expanded properties work the same way.
        var vs = RegistrationStreamingName;
        VideoStreaming stream;
        if(!isADisabledStreamName(vs) && _videoStreamings.TryGetValue(vs, out stream))
          return stream.Settings;
        return null;
      }
    }
    [Browsable(false)]
    public string[] StreamingNameEnum
    {
      get
      {
        // Returns a fresh copy of the names, so callers cannot change the index through it.
        var res = new string[_videoStreamings.Keys.Count];
        _videoStreamings.Keys.CopyTo(res, 0);
        return res;
      }
    }

    [Browsable(false)]
    public bool RepresentationStreamingNameReadonly
    {
      get
      {
        return !_isMultyStreamAvailable;
      }
    }

    private bool _representationStreamingSettingsReadonly;

    [Browsable(false)]
    public bool RepresentationStreamingSettingsReadonly
    {
      get
      {
        // Read-only when the channel has a single stream, when a caller set the flag, or when
        // every non-registration role is off or duplicates registration.
        return RepresentationStreamingNameReadonly || _representationStreamingSettingsReadonly || AllButRegistrationStreamingsAreDisabled;
      }
      set
      {
        _representationStreamingSettingsReadonly = value;
      }
    }

    [LocalizedCategory("Category_VideoStreaming")]
    [VariableValueEnumAttribute("StreamingNameEnum")]
    [VariableOnlyUserChanged] 
    [VariableReadOnlyAttribute("RepresentationStreamingNameReadonly")]
    [VariableExpandedReadOnlyAttribute("RepresentationStreamingSettingsReadonly")]
    [RefreshProperties(RefreshProperties.All)]
    [VariableExpandedProperties("RepresentationStreamingExpanded")]
    [LocalizedDisplayName("VideoChannelUnit_RepresentationStreamingName")]
    [LocalizedDescription("VideoChannelUnit_RepresentationStreamingNameDescription")]
    public string RepresentationStreamingName
    {
      get
      {
        return _streamingNames[NGPStreamIdEnum.RepresentationStream];
      }
      set
      {
        if (_streamingNames[NGPStreamIdEnum.RepresentationStream] != value)
        {
          // A disabled selection is replaced with the registration name. The duplicate rule then
          // reports the representation role as disabled, and the stored name stays valid.
          _streamingNames[NGPStreamIdEnum.RepresentationStream] = !isADisabledStreamName(value) ? value : RegistrationStreamingName;
          OnPropertyChanged(PROPERTY_NAME_REPRESENTATION_STREAMING_NAME);
          OnPropertyChanged(PROPERTY_NAME_REPRESENTATION_STREAMING);
          SetDirty();
          if (_deviceUnit != null)
          {
            _deviceUnit.IsRestartRequired = true;
          }
        }
      }
    }

    [Browsable(false)]
    public ISettings RepresentationStreamingExpanded
    {
      get
      {
        var vs = RepresentationStreamingName;
        VideoStreaming stream;
        if (!isADisabledStreamName(vs) && _videoStreamings.TryGetValue(vs, out stream))
          return stream.Settings;
        return null;
      }
    }

    [Browsable(false)]
    public bool RepresentationStreamingEnabled
    {
      get
      {
        return IsVideoStreamingEnabled(NGPStreamIdEnum.RepresentationStream);
      }
    }

    [LocalizedCategory("Category_VideoStreaming")]
    [VariableValueEnumAttribute("AuxRawStreamingNameEnum")]
    [RefreshProperties(RefreshProperties.All)]
    [VariableBrowsable("HighResAuxRawStreamingVisible")]
    [VariableExpandedProperties("HighResAuxRawStreamingExpanded")]
    [LocalizedDisplayName("VideoChannelUnit_HighResAuxRawStreamingName")]
    [LocalizedDescription("VideoChannelUnit_HighResAuxRawStreamingNameDescription")]
      public string HighResAuxRawStreamingName
      {
      get
      {
        return _streamingNames[NGPStreamIdEnum.HighResAuxRawStream];
      }
      set
      {
        if (_streamingNames[NGPStreamIdEnum.HighResAuxRawStream] != value)
        {
          var vs = GetVideoStreaming(value);

          // Only an existing streaming that can serve as an auxiliary raw stream is accepted.
          // Anything else stores the disabled label. Unlike the two main roles, changing an aux
          // role does not flag a restart.
          _streamingNames[NGPStreamIdEnum.HighResAuxRawStream] = ((null != vs) && vs.CanBeUsedAsAuxillaryRawStream) ? value : LocalizedResources.StreamUnit_Disabled;
          OnPropertyChanged(PROPERTY_NAME_HIGHRES_AUX_RAW_STREAMING_NAME);
          OnPropertyChanged(PROPERTY_NAME_HIGHRES_AUX_RAW_STREAMING);
          SetDirty();
        }
      }
    }

    [Browsable(false)]
    public ISettings HighResAuxRawStreamingExpanded
    {
      get
      {
        var vs = HighResAuxRawStreamingName;
        VideoStreaming stream;
        if (!isADisabledStreamName(vs) && _videoStreamings.TryGetValue(vs, out stream))
          return stream.Settings;
        return null;
      }
    }

    [Browsable(false)]
    public bool HighResAuxRawStreamingEnabled
    {
      get
      {
        return IsVideoStreamingEnabled(NGPStreamIdEnum.HighResAuxRawStream);
      }
    }

    [Browsable(false)]
    public bool HighResAuxRawStreamingVisible
    {
      get
      {
        // The high-res aux choice is shown when at least one aux-capable streaming exists, and the
        // low-res choice only when there are two or more.
        return isThereAtLeastOneAuxRawStreamingAvailable();
      }
    }

    [Browsable(false)]
    public string[] AuxRawStreamingNameEnum
    {
      get
      {
        // Returns null when no aux-capable streaming exists. Otherwise the disabled label comes
        // first, followed by the aux-capable names in index order.
        if (!isThereAtLeastOneAuxRawStreamingAvailable())
          return null;

        var list = new List<string>(_allAvailableAuxRawStreamings.Length + 1);

        list.Add(LocalizedResources.StreamUnit_Disabled);
        foreach(var vs in _allAvailableAuxRawStreamings)
          list.Add(vs.Name);

        return list.ToArray();
      }
    }

    [LocalizedCategory("Category_VideoStreaming")]
    [VariableValueEnumAttribute("AuxRawStreamingNameEnum")]
    [RefreshProperties(RefreshProperties.All)]
    [VariableBrowsable("LowResAuxRawStreamingVisible")]
    [VariableExpandedProperties("LowResAuxRawStreamingExpanded")]
    [LocalizedDisplayName("VideoChannelUnit_LowResAuxRawStreamingName")]
    [LocalizedDescription("VideoChannelUnit_LowResAuxRawStreamingNameDescription")]
    public string LowResAuxRawStreamingName
      {
      get
      {
        return _streamingNames[NGPStreamIdEnum.LowResAuxRawStream];
      }
      set
      {
        if (_streamingNames[NGPStreamIdEnum.LowResAuxRawStream] != value)
        {
          var vs = GetVideoStreaming(value);

          _streamingNames[NGPStreamIdEnum.LowResAuxRawStream] = ((null != vs) && vs.CanBeUsedAsAuxillaryRawStream) ? value : LocalizedResources.StreamUnit_Disabled;
          OnPropertyChanged(PROPERTY_NAME_LOWRES_AUX_RAW_STREAMING_NAME);
          OnPropertyChanged(PROPERTY_NAME_LOWRES_AUX_RAW_STREAMING);
          SetDirty();
        }
      }
    }

    [Browsable(false)]
    public ISettings LowResAuxRawStreamingExpanded
    {
      get
      {
        var vs = LowResAuxRawStreamingName;
        VideoStreaming stream;
        if (!isADisabledStreamName(vs) && _videoStreamings.TryGetValue(vs, out stream))
          return stream.Settings;
        return null;
      }
    }

    [Browsable(false)]
    public bool LowResAuxRawStreamingVisible
    {
      get
      {
        return areThereMoreThanOneAuxRawStreamingsAvailable();
      }
    }

    [Browsable(false)]
    public bool LowResAuxRawStreamingEnabled
    {
      get
      {
        return IsVideoStreamingEnabled(NGPStreamIdEnum.LowResAuxRawStream);
      }
    }
    #endregion
    #region Detectores

    [Browsable(false)]
    public IUnitCollection<DeviceDetectorUnit> Detectors
    {
      // Taken from the child collection. The constructor casts it to UnitCollection, which assumes
      // that concrete type.
      get { return Children.GetUnitCollection<DeviceDetectorUnit>(); }
    }

    [Browsable(false)]
    public IList<string> RemovedDetectors
    {
      get { return _removedDetectors; }
    }
    #endregion
    #endregion

    // ReSharper disable once InconsistentNaming
    // ReSharper disable once RedundantNameQualifier
    public void UpdateStreamingCount()
    {
        VideoSourceType videoSourceType = getVideoSourceType();
        // Does nothing when the current type already declares StreamingCount streams. Otherwise it
        // adds StreamingCount factory-made streamings to the type as a new enumerated property.
        if (videoSourceType.VideoStreams.Values.Length == StreamingCount)
        {
            return;
        }

        var streamingsProperty = new Parser.DeviceInfo.EnumeratedUnitProperty("videoStreaming", typeof(string));

        for (int i = 0; i < StreamingCount; i++)
        {
            var stream = Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Generic.DeviceTypeJsonFactory.CreateStreaming(videoSourceType.Driver, i, null);
            streamingsProperty.AddPropertyValue(stream);
        }

        videoSourceType.AddProperty(streamingsProperty);


        // Records each role's current StreamId before the index is rebuilt, so the same streams
        // are reselected afterwards. A role with no valid streaming records -1.
        var streamingIndexByStreamType = new Dictionary<NGPStreamIdEnum, int>(Enum.GetValues(typeof(NGPStreamIdEnum)).Length);
        foreach (NGPStreamIdEnum streamIndex in Enum.GetValues(typeof(NGPStreamIdEnum)))
        {
          var stream = GetVideoStreaming(_streamingNames[streamIndex]);
          streamingIndexByStreamType[streamIndex] = (null != stream) ? stream.StreamId : -1;
        }
        buildVideoStreamingsIndexFromRepo();
        // Called without setupDualStream, so resolutions set by the user are not overwritten.
        initVideoStreams(streamingIndexByStreamType);
    }



    private void collectionChanged(object sender, CollectionChangeEventArgs e)
    {
      // Every collection change marks the unit dirty. Only Add and Remove also update the
      // removed-detector list.
      SetDirty();
      var detector = (DetectorBaseUnit)e.Element;
      var detectorKey = detector.DetectorTypeName + "." + detector.OrderNum;
      // A removed detector's key is recorded at most once, and adding a detector with the same key
      // removes it from the list again.
      if (e.Action == CollectionChangeAction.Remove)
      {
        if (!_removedDetectors.Contains(detectorKey))
        {
          _removedDetectors.Add(detectorKey);
        }
        return;
      }

      if (e.Action == CollectionChangeAction.Add)
      {
        _removedDetectors.Remove(detectorKey);
      }
    }

    [Browsable(false)]
    public bool AllButRegistrationStreamingsAreDisabled
    {
        get
        {
            // True when no role after registration holds a selected name that differs from the
            // registration name. For example, with registration "A", representation "A" and both
            // aux roles disabled, the result is true.
            return equalsDefaultValue(_streamingNames.FirstOrDefault((kv) => ((NGPStreamIdEnum.RegistrationStream < kv.Key) && (!isADisabledStreamName(kv.Value) && kv.Value != RegistrationStreamingName))));
        }
    }

    protected override void dispose(bool disposing)
    {
      if (disposing)
      {
        if (_detectorsChangedHandler != null)
        {
          // Detaches the handler that initDetectors attached, then clears it so a second dispose
          // skips this step.
          var detectorCol = (UnitCollection<DeviceDetectorUnit>)Detectors;
          detectorCol.CollectionChanged -= _detectorsChangedHandler;
          _detectorsChangedHandler = null;
        }
      }
      base.dispose(disposing);
    }

    private void buildVideoStreamingsIndexFromRepo()
    {
      // Rebuilds the aux-capable list from scratch on each call, in the type's stream order.
      var avaliableAuxRawStreamings = new List<VideoStreaming>();

      var videoSourceType = getVideoSourceType();

      foreach (var streamingPv in videoSourceType.VideoStreams.Values)
      {
        // Stream entries without a dependent unit type produce no streaming.
        if (streamingPv.DependentUnitType == null)
          continue;

        var expectedFps = _deviceUnit.getExpectedFps(ChannelId, streamingPv.DependentUnitType.Index);

        // A new VideoStreaming is built for every entry. If the name already exists, the existing
        // instance is kept and its settings preserved, and the new one is dropped.
        var streaming = new VideoStreaming(this, streamingPv.DependentUnitType, _deviceUnit.IsGenericDevice(), expectedFps);
        if (!_videoStreamings.ContainsKey(streaming.Name))
          _videoStreamings.Add(streaming.Name, streaming);
        else
          streaming = _videoStreamings[streaming.Name];

        if (streaming.CanBeUsedAsAuxillaryRawStream)
          avaliableAuxRawStreamings.Add(streaming);
      }

      _allAvailableAuxRawStreamings = avaliableAuxRawStreamings.ToArray();
    }

    private void setResolutionToStream(VideoStreaming stream, string resolution)
    {
      // Sets the resolution only when the streaming exposes a "resolution" property and a value
      // was supplied.
      var propertyResolution = SafeTypeDescriptor.Find(stream, "resolution");
      if (null != propertyResolution && null != resolution)
        propertyResolution.SetValue(stream, resolution);
    }

    private void initVideoStreams(Dictionary<NGPStreamIdEnum, int> streamingIndexByStreamType, bool setupDualStream = false)
    {
        {
            VideoStreaming videoStreaming = GetStreamingById(streamingIndexByStreamType[NGPStreamIdEnum.RegistrationStream]);
            if (null != videoStreaming)
            {
              // Registration sets the fallback name that the representation role uses when it gets
              // no separate streaming.
              _defaultVideoStreaming = videoStreaming.Name;
              _streamingNames[NGPStreamIdEnum.RegistrationStream] = videoStreaming.Name;

              if (setupDualStream)
              {
                var all = videoStreaming.GetDefaultResolutionList();
                if (all.Count > 1)
                {
                  // Picks the widest default resolution, so registration records at full width. On
                  // equal widths the later entry wins.
                  var theMostWidthResolution = all.Aggregate((curMax, yyy) => (curMax.Value.Width > yyy.Value.Width) ? curMax : yyy).Key;
                  setResolutionToStream(videoStreaming, theMostWidthResolution);
                }
              }
            }
        }

        {
            VideoStreaming videoStreaming = GetStreamingById(streamingIndexByStreamType[NGPStreamIdEnum.RepresentationStream]);
            // The representation role gets its own streaming only when the channel has more than
            // one stream. Otherwise it shares the registration name and is reported disabled as a
            // duplicate.
            if (_isMultyStreamAvailable && null != videoStreaming)
            {
              _streamingNames[NGPStreamIdEnum.RepresentationStream] = videoStreaming.Name;

              if (setupDualStream)
              {
                // Picks the narrowest resolution at least 640 wide, or the widest one if none
                // reaches 640. For example, widths 320, 704 and 1280 give 704, and widths 320 and
                // 480 give 480.
                var representationWidth = 640;
                var all = videoStreaming.GetDefaultResolutionList();
                if (all.Count > 1)
                {
                  var sortedByWidth = all.ToList().OrderBy((o) => o.Value.Width).ToList();
                  var lookedForKVPstWidth = sortedByWidth.SkipWhile((p) => p.Value.Width < representationWidth).ToList();
                  var theLessWidthResolution = (lookedForKVPstWidth.Count > 0) ? lookedForKVPstWidth.First().Key : sortedByWidth.Last().Key;

                  setResolutionToStream(videoStreaming, theLessWidthResolution);
                }
              }
            }
            else
              _streamingNames[NGPStreamIdEnum.RepresentationStream] = _defaultVideoStreaming;
        }

        {
          VideoStreaming videoStreaming = GetStreamingById(streamingIndexByStreamType[NGPStreamIdEnum.HighResAuxRawStream]);
          // An aux role whose StreamId resolves to no streaming stores the disabled label.
          _streamingNames[NGPStreamIdEnum.HighResAuxRawStream] = (null != videoStreaming) ? videoStreaming.Name : LocalizedResources.StreamUnit_Disabled;
        }

        {
          VideoStreaming videoStreaming = GetStreamingById(streamingIndexByStreamType[NGPStreamIdEnum.LowResAuxRawStream]);
          _streamingNames[NGPStreamIdEnum.LowResAuxRawStream] = (null != videoStreaming) ? videoStreaming.Name : LocalizedResources.StreamUnit_Disabled;
        }
    }

    private void initDetectors()
    {
        var videoSourceType = getVideoSourceType();

        if (videoSourceType.Detectors != null)
        {
            var list = new List<IUnitCollectionItemFactory>();
            foreach (var dt in videoSourceType.Detectors.Values)
            {
                // Creates one factory per detector type the video source supports. This limits
                // which detector kinds the collection accepts.
                list.Add(new DeviceDetectorFactory(this, (Parser.DeviceInfo.DetectorType)dt.DependentUnitType));
            }
            _detectorCollection.SupportedTypes = list;
        }

        // The handler is attached after the collection is configured, and the delegate is kept so
        // dispose can detach it.
        _detectorsChangedHandler = collectionChanged;
        _detectorCollection.CollectionChanged += _detectorsChangedHandler;
    }

    private VideoSourceType getVideoSourceType()
    {
        // Returns null if the base type is not a VideoSourceType.
        return BaseUnitType as VideoSourceType;
    }

    public override void UpdateGenericProperties(string jsonData, int childIndex)
    {
        if (BaseUnitType == null)
            return;

        // Parses the channel properties and streaming properties from the JSON before taking the
        // lock.
        var properties = Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Generic.DeviceTypeJsonFactory.ParseProperties(BaseUnitType.Driver, jsonData);
        var videoStreamingProperties = Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Generic.DeviceTypeJsonFactory.ParseVideoStreamingProperties(BaseUnitType.Driver, jsonData);

        var videoSourceType = getVideoSourceType();

        lock (UpdatePropertiesLocker)
        {
          // Чтобы при первом обращении к свойствам работать с актуальным наборов - необходимо выполнить 
          // инициализацию комплексных свойств. 
          UpdatePropertiesInProgress = true;

          // Replaces the type's properties wholesale with the parsed set.
          this.BaseUnitType.Properties.Clear();

          foreach (var property in properties)
            this.BaseUnitType.AddProperty(property);

          // Only the streaming at childIndex receives the parsed streaming properties, and only
          // when that index exists and has a dependent type.
          if (childIndex < videoSourceType.VideoStreams.Values.Length)
          {
            var streamingPv = videoSourceType.VideoStreams.Values[childIndex];
            if (streamingPv.DependentUnitType != null)
            {
              streamingPv.DependentUnitType.Properties.Clear();
              foreach (var property in videoStreamingProperties)
                streamingPv.DependentUnitType.AddProperty(property);
            }
          }

          // Snapshots each role's StreamId before streamings are rebuilt, so role selections carry
          // over.
          var streamingIndexByStreamType = new Dictionary<NGPStreamIdEnum, int>(Enum.GetValues(typeof(NGPStreamIdEnum)).Length);
          foreach (NGPStreamIdEnum streamIndex in Enum.GetValues(typeof(NGPStreamIdEnum)))
          {
            var stream = GetVideoStreaming(_streamingNames[streamIndex]);
            streamingIndexByStreamType[streamIndex] = (null != stream) ? stream.StreamId : -1;
          }


          // Drops streamings whose StreamId equals childIndex. Otherwise
          // buildVideoStreamingsIndexFromRepo would find them by name and keep the old instances,
          // which lack the new properties.
          var removedStreamingList = _videoStreamings.Where((kvp) => kvp.Value.StreamId == childIndex).Select((kvp) => kvp.Key).ToList();
          foreach(var removedStreamName in removedStreamingList)
            _videoStreamings.Remove(removedStreamName);
          buildVideoStreamingsIndexFromRepo();
          initVideoStreams(streamingIndexByStreamType);
          InitializeDynamicPropertyContainer(BaseUnitType);

          UpdatePropertiesInProgress = false;
        }

        // Applies the device configuration after the lock is released.
        _deviceUnit.ApplyBlockingConfiguration();
    }
  }
}
