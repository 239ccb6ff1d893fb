/*
 * Describes a video source unit for configuration editing. It exposes lens, panomorph and
 * fisheye-circle settings read from and written to unit properties, plus a default archive. It
 * also answers archive binding and replica queries by asking the archive. For a simple camera it
 * shows the parent IP device's id and name, and its categories are merged with the device's at
 * construction and after every Update. CaptureChanges builds the change request in a fixed order:
 * first the streaming units queued by AddVideoStreamingUnit, nested under this unit's Added entry;
 * then modified video stream properties, with StreamingId changes placed after all others; then
 * privacy mask additions, updates and removals; and finally whatever the base adds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors.AssociatedCamera;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph;
using DRAREREX.Framework.UI.LocalizableResources;
using ISupportEditingStatus = DRAREREX.Framework.UI.Utility.ISupportEditingStatus;
using Unit = Norvivio.Bl.Config.Unit;
using System.Drawing.Design;
using DynamicData;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    public class VideoSourceUnitTypeDescriptor : DeviceComponentUnitTypeDescriptor, IVideoSourceUnitTypeDescriptor, IDynamicProperties
    {
        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<VideoSourceUnitTypeDescriptor>();

        /// <summary>
        /// Streaming units queued by AddVideoStreamingUnit. The list is null while nothing is
        /// pending, is created on the first add, and is set back to null once CaptureChanges has
        /// moved its contents into a request.
        /// </summary>
        List<Unit> _addedVideoStreamingUnits;

        #region public

        /// <summary>
        /// Replaces the base list of unacceptable unit types with a single entry, the archive
        /// context.
        /// </summary>
        protected override UnitType[] UnacceptableUnitTypes { get; } = { UnitType.ArchiveContext };

        public VideoSourceUnitTypeDescriptor(IConfigUnit configUnit, String domain, Norvivio.Bl.Config.EUnitDisplayMode displayMode, IUnitTypeDescriptor parent)
            : base(configUnit, domain, displayMode, parent)
        {
            // Resolved once from the ancestor chain. Node has no setter, so later Update calls
            // never change it.
            Node = GetParentOfType(UnitType.Node);
            // Runs after base construction so IpDevice and Categories are available. Update calls
            // it again so the merge is reapplied after a refresh.
            mergeCategoriesWithParent();
        }

        protected override string[] LoadPropertyNames => new string[]
        {
            PropertyName.GeoLocationAzimuth,
            PropertyName.GeoLocationLatitude,
            PropertyName.GeoLocationLongitude,
            PropertyName.DefaultArchive
        };

        public IUnitTypeDescriptor Node { get; }

        /// <summary>
        /// Only a stored boolean true counts. A missing value, null or a value of any other type
        /// gives false.
        /// </summary>
        public bool IsPanomorphOn => GetPropertyValue<object>(PropertyName.PanomorphActivate) as bool? == true;

        public bool PanomorphFitToFrame
        {
            get => GetPropertyValue<object>(PropertyName.PanomorphFitToFrame) as bool? == true;
            set => SetPropertyValue(PropertyName.PanomorphFitToFrame, value);
        }

        public bool IsFisheyeLens
        {
            get
            {
                // A missing or non-string lens value becomes empty, and empty matches neither lens
                // name, so the result is false.
                var panomorphCameraLens = GetPropertyValue<object>(PropertyName.PanomorphCameraLens) as string 
                                          ?? string.Empty;
                return panomorphCameraLens == "FISH_EYE_LENS"
                       || panomorphCameraLens == "DoubleSphere";
            }
        }

        public int SphereCount
        {
            get
            {
                var panomorphCameraLens = GetPropertyValue<object>(PropertyName.PanomorphCameraLens) as string
                                          ?? string.Empty;
                // Example: "DoubleSphere" gives 2, while "FISH_EYE_LENS", an empty string or any
                // other value gives 1.
                return panomorphCameraLens == "DoubleSphere" ? 2 : 1;
            }
        }

        public IList<FisheyeCircle> FisheyeCircleCalibration
        {
            get
            {
                // If the value is missing or of the wrong type, a default Circles instance is
                // used, so the conversion below never works on null. Center coordinates are cast
                // to float for PointF; the radius is passed through as stored.
                var circles = GetPropertyValue<object>(PropertyName.FisheyeCircleCalibration) 
                              as Norvivio.Bl.Primitive.Circles;
                
                circles ??= new Norvivio.Bl.Primitive.Circles();
                var fisheyeCircles = new List<FisheyeCircle>();
                circles.Circle.ForEach(c => fisheyeCircles.Add(new FisheyeCircle(
                    new PointF(
                        (float)c.Center.X, 
                        (float)c.Center.Y), 
                    c.Radius)));

                return fisheyeCircles;
            }
            set
            {
                var newValue = new Norvivio.Bl.Primitive.Circles();
                // An empty list is never stored as empty. Instead a single circle with a default
                // center is written. Each call stores a newly built Circles object.
                if (value.Count > 0)
                {
                    var circles = value.Select(c => new Norvivio.Bl.Primitive.Circle()
                        {
                            Center = new Norvivio.Bl.Primitive.Point()
                                {
                                    X = c.Center.X,
                                    Y = c.Center.Y,
                        },
                        Radius = c.Radius,
                    });

                    newValue.Circle.AddRange(circles);
                }
                else
                {
                    newValue.Circle.Add(new Norvivio.Bl.Primitive.Circle()
                    {
                        Center = new Norvivio.Bl.Primitive.Point()
                    });
                }

                SetPropertyValue(PropertyName.FisheyeCircleCalibration, newValue);
            }
        }

        /// <summary>
        /// If the value is missing or not this enum, Desktop is used.
        /// </summary>
        public PanomorphCameraPosition PanomorphCameraPosition =>
                (GetPropertyValue<object>(PropertyName.PanomorphCameraPosition) 
                    as PanomorphCameraPosition?) 
                    ?? PanomorphCameraPosition.Desktop;

        public string PanomorphCameraLens => 
            GetPropertyValue<object>(PropertyName.PanomorphCameraLens) as string ?? string.Empty;

        /// <summary>
        /// If the value is missing or not this enum, FullFrame is used.
        /// </summary>
        public PanomorphViewType PanomorphViewType => 
            (GetPropertyValue<object>(PropertyName.PanomorphViewType) as PanomorphViewType?) ?? PanomorphViewType.FullFrame;

        /// <summary>
        /// Each access builds a new settings object from the access point and this descriptor.
        /// </summary>
        public IImmervisionPanomorphSettings PanomorphSettings => 
            new ImmervisionPanomorphSettings(AccessPoint, this);

        /// <summary>
        /// For Video source component under simple camera return DisplayId of parent
        /// for other Video source components return video source DisplayId.
        /// It is implementing task "5695303 - 'Last access' information is missing from the video source menu"
        /// </summary>
        public override DisplayId DisplayId
        {
            get
            {
                if (!IpDevice.IsSimpleCamera)
                {
#pragma warning disable CS0618 // Type or member is obsolete
                    return (DisplayId)ConfigDisplayId;
#pragma warning restore CS0618
                }
                return IpDevice.DisplayId;
            }
        }

        /// <summary>
        /// For Video source component under simple camera return DisplayName of parent
        /// for other Video source components return video source display name.
        /// </summary>
        public override String DisplayName
        {
            get
            {
                if (!IpDevice.IsSimpleCamera)
                    return base.DisplayName;
                return IpDevice.DisplayName;
            }
        }

        public string DefaultArchive
        {
            get
            {
                // The stored value may be a display-name wrapper or a plain string. For example, a
                // wrapper whose Value is "A1" gives "A1", a wrapper with a non-string Value gives
                // "", and null or any other type gives "".
                switch (GetPropertyValue<object>(PropertyName.DefaultArchive))
                {
                    case DisplayNameValue<Object> displayValue:
                        return displayValue.Value as string ?? "";
                    case string stringValue:
                        return stringValue;
                    default:
                        return "";
                }
            }

            // The setter stores a plain string, which the getter's string case reads back
            // unchanged.
            set => SetPropertyValue(PropertyName.DefaultArchive, value);
        }

        public bool IsBoundTo(IArchiveUnitTypeDescriptor archive)
        {
            // The archive decides whether this source is bound to it; this method only reverses
            // the direction of the call.
            return archive.IsBoundTo(this);
        }

        public bool IsReplicatedTo(IArchiveUnitTypeDescriptor archive)
        {
            // As with IsBoundTo, the archive decides whether it holds a replica of this source.
            return archive.IsReplicaFor(this);
        }

        public void AddVideoStreamingUnit(Unit unit)
        {
            // The queue is created lazily here and consumed by CaptureChanges.
            _addedVideoStreamingUnits ??= new List<Unit>();
            _addedVideoStreamingUnits.Add(unit);
        }

        public void AddPrivacyMask(IUnitTypeDescriptor privacyMaskDescriptor)
        {
            // Through the base update callback, the mask is either added or replaces an existing
            // child with the same key. Its creating, modified or removing status is read later by
            // capturePrivacyMaskChanges.
            UpdateChildren(
                updater => updater.AddOrUpdate(privacyMaskDescriptor));
        }

        /// <summary>
        /// The explicit IDynamicProperties members each forward to the inherited member of the same
        /// name, including both event subscriptions.
        /// </summary>
        bool IDynamicProperties.IsAcquiringDynamicProperties => IsAcquiringDynamicProperties;
        event EventHandler IDynamicProperties.AcquiringDynamicPropertiesStarted
        {
            add => AcquiringDynamicPropertiesStarted += value;
            remove => AcquiringDynamicPropertiesStarted -= value;
        }
        event EventHandler IDynamicProperties.AcquiringDynamicPropertiesEnded
        {
            add => AcquiringDynamicPropertiesEnded += value;
            remove => AcquiringDynamicPropertiesEnded -= value;
        }
        void IDynamicProperties.BeginAcquiringDynamicProperties() => BeginAcquiringDynamicProperties();
        void IDynamicProperties.EndAcquiringDynamicProperties() => EndAcquiringDynamicProperties();

        protected override void CreateAttributes(Norvivio.Bl.Config.PropertyDescriptor property, List<Attribute> attributes)
        {
            base.CreateAttributes(property, attributes);

            // List.Remove compares attributes by value, so the first ReadOnlyAttribute(true) is
            // dropped and the id becomes editable. If no such attribute is present, nothing
            // changes.
            if (property.Id == PropertyName.DisplayId)
            {
                attributes.Remove(new ReadOnlyAttribute(true));
            }
            else if (property.Id == PropertyName.FisheyeCircleCalibration)
            {
                // Hidden from the grid; callers read and write the value through the
                // FisheyeCircleCalibration property of this class.
                attributes.Add(new BrowsableAttribute(false));
            }
            else if (property.Id == PropertyName.VideoBufferSize)
            {
                // The description embeds the minimum and maximum of the property's range, and the
                // grid default comes from the same constraint. For example, a range of 1 to 10
                // with default 5 shows 1 and 10 in the text and 5 as the default.
                attributes.AddRange(new Attribute[]
                {
                    new DescriptionAttribute(
                        StringResources.HostableTypeDescriptor_VideoBuffer_Size_DescriptionFormat(
                            property.RangeConstraint.MinInt,
                            property.RangeConstraint.MaxInt)),
                    new DefaultValueAttribute(property.RangeConstraint.DefaultInt),
                });
            }
            else if (property.Id == PropertyName.IsVideoBufferOn)
            {
                attributes.Add(new DescriptionAttribute(
                    StringResources.HostableTypeDescriptor_VideoBuffer_Enable_Description));
            }
            else if (((PropertyName)property.Id).In(PropertyName.AlternativeCameraName,
                        PropertyName.SecondAlternativeCameraName))
            {
                // Both alternative camera names share one category and get the associated-camera
                // editor and converter for choosing a camera.
                attributes.Add(new CategoryAttribute(
                    StringResources.HostableTypeDescriptor_AlternativeCameraView_CategoryAttribute_Name));
                attributes.Add(new EditorAttribute(
                    typeof(AssociatedCameraEditor),
                    typeof(UITypeEditor)));
                attributes.Add(new TypeConverterAttribute(
                    typeof(AssociatedCameraConverter)));
            }
        }

        protected override void CaptureChanges(Norvivio.Bl.Config.ChangeConfigRequest request)
        {
            // If this unit is already in Added, that entry is reused; otherwise a bare entry
            // holding only Type and Uid is created. The queued units are appended to it and the
            // queue is cleared, so a second capture does not add them again.
            if (_addedVideoStreamingUnits != null)
            {
                var unit = request.Added.FirstOrDefault(unit => unit.Uid == Uid);
                if (unit == null)
                {
                    unit = new Unit
                    {
                        Type = Type,
                        Uid = Uid,
                    };
                    request.Added.Add(unit);
                }
                unit.Units.Add(_addedVideoStreamingUnits);
                _addedVideoStreamingUnits = null;
            }

            var videoStreams =
                GetUnitsOfType(UnitType.VideoStreaming)
                .OfType<IVideoStreamingUnitTypeDescriptor>();

            var changedUnits = new List<Unit>();
            var changedStreamingIdUnits = new List<Unit>();

            // Only streaming children whose editing status reports a modification are captured.
            videoStreams
                .Where(unit => ((ISupportEditingStatus)unit).IsModified())
                .ForEach(unit => captureVideoStreamingChanges(unit, changedUnits, changedStreamingIdUnits));

            //to resolve possible dependencies
            request.Changed.AddRange(changedUnits);
            // StreamingId entries are appended after all the other streaming changes, so across
            // several streams every ordinary change comes before every StreamingId change.
            request.Changed.AddRange(changedStreamingIdUnits);

            // Privacy masks are captured before base.CaptureChanges, so their Added, Changed and
            // Removed entries are placed ahead of whatever the base appends.
            capturePrivacyMaskChanges(request);

            base.CaptureChanges(request);
        }

        public override void Update(IConfigUnit configUnit, Norvivio.Bl.Config.EUnitDisplayMode displayMode = Norvivio.Bl.Config.EUnitDisplayMode.DM_COLLAPSED)
        {
            // The base update runs first, and the category merge is then reapplied to its result.
            base.Update(configUnit, displayMode);

            mergeCategoriesWithParent();
        }
        #endregion public

        #region private
        private void mergeCategoriesWithParent()
        {
            // With no parent IP device nothing is merged. For a simple camera the device's
            // categories come first, and duplicates by Name keep the first one. For example,
            // device {A, B} plus own {B, C} gives {A, B from the device, C}.
            if (IpDevice == null) return;

            if (IpDevice.IsSimpleCamera)
            {
#pragma warning disable CS0618 // Type or member is obsolete
                Categories = IpDevice.Categories
#pragma warning restore CS0618
                    .Concat(Categories)
                    .GroupBy(item => item.Name)
                    .Select(group => group.First())
                    .ToList();
            }
        }

        private void captureVideoStreamingChanges(IVideoStreamingUnitTypeDescriptor videoStreamingUnit, List<Unit> changedUnits, List<Unit> changedStreamingIdUnits)
        {
            // Two entries share this stream's Uid and Type: one collects StreamingId and the other
            // collects every other modified property. The second entry is cloned before any
            // properties are added.
            Unit newChangedUnit = new Unit
            {
                Uid = videoStreamingUnit.Uid,
                Type = videoStreamingUnit.Type,
            },
            newChangedStreaminIdUnit = newChangedUnit.Clone();

            var changedProperties = videoStreamingUnit.Properties.Where(p => p.IsModified());

            foreach (var propertyDescriptor in changedProperties)
            {
                // Each modified descriptor is turned into a unit property and routed by its Id.
                var property = CreateUnitProperty(propertyDescriptor);

#pragma warning disable CS0618
                if (property.Id == PropertyName.StreamingId)
#pragma warning restore CS0618
                {
                    newChangedStreaminIdUnit.Properties.Add(property);
                }
                else
                {
                    newChangedUnit.Properties.Add(property);
                }
            }

            (videoStreamingUnit as UnitTypeDescriptor)?.RememberModifiedConfigPropertyValues();

            // The modified values have just been recorded on the stream descriptor, when it is a
            // UnitTypeDescriptor. An entry is added only if it holds properties, so a stream whose
            // only change was StreamingId contributes only a StreamingId entry.
            if (newChangedUnit.Properties.Any())
            {
                changedUnits.Add(newChangedUnit);
            }

            if (newChangedStreaminIdUnit.Properties.Any())
            {
                changedStreamingIdUnits.Add(newChangedStreaminIdUnit);
            }
        }

        private void capturePrivacyMaskChanges(Norvivio.Bl.Config.ChangeConfigRequest request)
        {
            var units = GetUnitsOfType(UnitType.PrivacyMask);
            var privacyMaskAdded = new List<Unit>();
            var privacyMaskUpdated = new List<Unit>();
            var unitsToDelete = new List<IUnitTypeDescriptor>();

            // Each mask falls into exactly one case, checked in this order: removing, then
            // creating, then modified.
            foreach (IUnitTypeDescriptor unit in units)
            {
                if (unit.IsRemoving)
                {
                    // A mask that is both being created and being removed gets no Removed entry.
                    // In both cases the mask is queued for local removal.
                    if (!unit.IsCreating)
                    {
                        var newRemovedUnit = new Unit
                        {
                            Uid = unit.Uid,
                            Type = unit.Type,
                        };
                        request.Removed.Add(newRemovedUnit);
                    }

                    unitsToDelete.Add(unit);
                }
                else if (unit.IsCreating)
                {
                    var newAddedUnit = new Unit
                    {
                        Uid = unit.Uid,
                        Type = unit.Type,
                    };

                    // A new mask sends all of its properties, not only the modified ones. A mask
                    // with no properties is not added.
                    foreach (PropertyDescriptorWrapper propertyDescriptor in unit.Properties)
                    {
                        var property = CreateUnitProperty(propertyDescriptor);
                        newAddedUnit.Properties.Add(property);
                    }

                    if (newAddedUnit.Properties.Any())
                    {
                        privacyMaskAdded.Add(newAddedUnit);
                    }
                }
                else if (unit.IsModified())
                {
                    // An existing mask sends only its modified properties, as its own entry in
                    // Changed.
                    var newChangedUnit = new Unit
                    {
                        Uid = unit.Uid,
                        Type = unit.Type,
                    };

                    var changedProperties = unit.Properties.Where(p => p.IsModified());

                    changedProperties.ForEach(p =>
                    {
                        var property = CreateUnitProperty(p);
                        newChangedUnit.Properties.Add(property);
                    });

                    if (newChangedUnit.Properties.Any())
                    {
                        privacyMaskUpdated.Add(newChangedUnit);
                    }
                }
            }

            if (privacyMaskAdded.Any())
            {
                // New masks are nested under this unit's Added entry, reusing one already created
                // earlier in CaptureChanges for queued streaming units.
                var unit = request.Added.FirstOrDefault(unit => unit.Uid == Uid);
                if (unit == null)
                {
                    unit = new Unit
                    {
                        Type = Type,
                        Uid = Uid,
                    };
                    request.Added.Add(unit);
                }
                unit.Units.AddRange(privacyMaskAdded);
            }

            if (privacyMaskUpdated.Any())
            {
                request.Changed.AddRange(privacyMaskUpdated);
            }

            // Local removal waits until the loop has finished going through the masks.
            if (unitsToDelete.Any())
            {
                RemoveChildren(unitsToDelete);
            }
        }
        #endregion private
    }
}
