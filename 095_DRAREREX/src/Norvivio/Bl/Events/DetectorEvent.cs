/*
 * Extends the generated protobuf message for a detector event with a conversion into the
 * business-layer DetectorEventArgs. ToDetectorEventArgs builds a single list of detail objects in
 * a fixed order. Automatic recognition results come first, in the extended form, or the legacy
 * form only when no extended entry exists. Details read from the loosely typed Data struct follow,
 * and then the remaining typed Details entries. The order matters: the Data step can edit a
 * recognition detail already in the list, and the later typed face step skips itself once a face
 * result is present. Small static helpers convert rectangles, alert states and the event type
 * string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.Utility;
using pb = global::Google.Protobuf;
using DetectorEventDetails = global::DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;

namespace Norvivio.Bl.Events {

[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed partial class DetectorEvent : pb::IMessage<DetectorEvent>
    , pb::IMessage
    , global::System.IEquatable<DetectorEvent>
    , pb::IDeepCloneable<DetectorEvent>
    , pb::IBufferMessage
{
    /// <summary>
    /// Compared against the ModuleName entry of Data to flag traffic analyzer events with a
    /// TrafficAnalyzerInfo detail.
    /// </summary>
    private const string TRAFFIC_ANALYZER_MODULE_NAME = "RRTrafficAnalyzer";

    private pb::UnknownFieldSet _unknownFields;

    /// <summary>Field number for the "Guid" field.</summary>
    public const int GuidFieldNumber = 1;

    /// <summary>Field number for the "Timestamp" field.</summary>
    public const int TimestampFieldNumber = 2;

    /// <summary>Field number for the "State" field.</summary>
    public const int StateFieldNumber = 3;
    /// <summary>
    /// Mapped to the business alert state by getAlertState when the args are built.
    /// </summary>
    private global::Norvivio.Bl.Events.DetectorEvent.Types.AlertState state_;

    /// <summary>Field number for the "OriginDeprecated" field.</summary>
    public const int OriginDeprecatedFieldNumber = 4;

    /// <summary>Field number for the "OriginExt" field.</summary>
    public const int OriginExtFieldNumber = 10;
    /// <summary>
    /// Read through OriginExt; when it is unset, the origin access point passed to the args is
    /// null.
    /// </summary>
    private global::Norvivio.Bl.Events.ComponentRef originExt_;

    /// <summary>Field number for the "OfflineAnalyticsSource" field.</summary>
    public const int OfflineAnalyticsSourceFieldNumber = 16;

    /// <summary>Field number for the "DetectorDeprecated" field.</summary>
    public const int DetectorDeprecatedFieldNumber = 5;

    /// <summary>Field number for the "DetectorExt" field.</summary>
    public const int DetectorExtFieldNumber = 11;
    /// <summary>
    /// Read through DetectorExt; when it is unset, the detector access point passed to the args is
    /// null.
    /// </summary>
    private global::Norvivio.Bl.Events.ComponentRef detectorExt_;

    /// <summary>Field number for the "NodeInfo" field.</summary>
    public const int NodeInfoFieldNumber = 12;
    private global::Norvivio.Bl.Events.NodeRef nodeInfo_;

    /// <summary>Field number for the "EventType" field.</summary>
    public const int EventTypeFieldNumber = 6;

    /// <summary>Field number for the "MultiPhaseId" field.</summary>
    public const int MultiPhaseIdFieldNumber = 8;

    /// <summary>Field number for the "DetectorsGroup" field.</summary>
    public const int DetectorsGroupFieldNumber = 9;

    /// <summary>Field number for the "Details" field.</summary>
    public const int DetailsFieldNumber = 7;

    /// <summary>Field number for the "Data" field.</summary>
    public const int DataFieldNumber = 20;
    /// <summary>
    /// Key/value payload read only by addEventDetailsFromData; a null struct or field map makes
    /// that step add nothing.
    /// </summary>
    private global::Google.Protobuf.WellKnownTypes.Struct data_;

    /// <summary>Gets the parser.</summary>
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<DetectorEvent> Parser { get { return _parser; } }

    /// <summary>
    /// Returns null when Guid is null or empty. Otherwise it turns each recognised Details case and
    /// Data key into a detail object and passes the list together with the event's state, access
    /// points, detector type, multi-phase id and object id.
    /// </summary>
    public DetectorEventDetails.DetectorEventArgs ToDetectorEventArgs()
    {
        if (string.IsNullOrEmpty(Guid))
        {
            return null;
        }

        var detailList = new List<DetectorEventDetails.DetectorEventDetail>();

        // Set inside the first pass so that legacy AutoRecognitionResult entries are read only
        // when no extended entry exists; with both kinds present, only the extended ones produce
        // details.
        var hasAutoRecognitionResultEx = false;
        // Each extended recognition entry yields two details in this order: an EAutoRecognition
        // with its direction and hypotheses, then an EVehicleInfo copying the vehicle attributes
        // as they stand.
        this.Details
            .Where(detail => detail.ValueCase == DetectorEvent.Types.Details.ValueOneofCase.AutoRecognitionResultEx)
            .ForEach(detail =>
            {
                hasAutoRecognitionResultEx = true;
                // Hypotheses with an OcrQuality of zero or below are dropped and the rest are
                // sorted ascending, so qualities 70, 0, 90 become 70, 90, with the highest quality
                // last.
                detailList.Add(new DetectorEventDetails.EAutoRecognition()
                {
                    Direction = detail.AutoRecognitionResultEx.Direction,
                    Hypotheses = detail.AutoRecognitionResultEx.Hypotheses
                        .Where(hypo => hypo.OcrQuality > 0)
                        .OrderBy(hypo => hypo.OcrQuality)
                        .Select(hypo => new DetectorEventDetails.EAutoRecognitionHypothesis(hypo))
                        .ToList()
                });
                detailList.Add(
                    new DetectorEventDetails.EVehicleInfo(
                        detail.AutoRecognitionResultEx.VehicleClass,
                        detail.AutoRecognitionResultEx.VehiclePurpose,
                        detail.AutoRecognitionResultEx.VehicleColor,
                        detail.AutoRecognitionResultEx.VehicleBrand,
                        detail.AutoRecognitionResultEx.VehicleModel,
                        detail.AutoRecognitionResultEx.HeadlightsStatus,
                        detail.AutoRecognitionResultEx.VehicleSpeed,
                        detail.AutoRecognitionResultEx.VehicleAxleAmount,
                        detail.AutoRecognitionResultEx.PlateType,
                        detail.AutoRecognitionResultEx.VehicleSubclass
                    )
                );
            });

        if (!hasAutoRecognitionResultEx)
        {
            this.Details
            .Where(detail => detail.ValueCase == DetectorEvent.Types.Details.ValueOneofCase.AutoRecognitionResult)
            .ForEach(detail =>
            {
                // Legacy entries are wrapped into the extended message types so both paths produce
                // the same detail shapes. The direction value is boxed into a Direction, purpose
                // is always Unknown, and hypotheses are filtered and sorted as in the extended
                // pass. Empty color, brand or model strings become null, and so does a speed of
                // exactly 0.
                detailList.Add(new DetectorEventDetails.EAutoRecognition()
                {
                    Direction = new DetectorEvent.Types.AutoRecognitionResultEx.Types.Direction() { Value = detail.AutoRecognitionResult.Direction },
                    Hypotheses = detail.AutoRecognitionResult.Hypotheses
                        .Where(hypo => hypo.OcrQuality > 0)
                        .OrderBy(hypo => hypo.OcrQuality)
                        .Select(hypo => new DetectorEventDetails.EAutoRecognitionHypothesis(hypo))
                        .ToList()
                });
                // Headlights status is converted by enum name, so a value whose name has no match
                // in the target enum falls back to Undefined instead of failing.
                detailList.Add(
                    new DetectorEventDetails.EVehicleInfo(
                        new DetectorEvent.Types.AutoRecognitionResultEx.Types.VehicleClass()
                        {
                            Value = detail.AutoRecognitionResult.VehicleClass
                        },
                        new DetectorEvent.Types.AutoRecognitionResultEx.Types.VehiclePurpose()
                        {
                            Value = DetectorEvent.Types.AutoRecognitionResultEx.Types.EVehiclePurpose.Unknown
                        },
                        detail.AutoRecognitionResult.VehicleColor.IsNullOrEmpty()
                            ? null
                            : new DetectorEvent.Types.AutoRecognitionResultEx.Types.VehicleColor()
                            {
                                Value = detail.AutoRecognitionResult.VehicleColor
                            },
                        detail.AutoRecognitionResult.VehicleBrand.IsNullOrEmpty()
                            ? null
                            : new DetectorEvent.Types.AutoRecognitionResultEx.Types.VehicleBrand()
                            {
                                Value = detail.AutoRecognitionResult.VehicleBrand
                            },
                        detail.AutoRecognitionResult.VehicleModel.IsNullOrEmpty()
                            ? null
                            : new DetectorEvent.Types.AutoRecognitionResultEx.Types.VehicleModel()
                            {
                                Value = detail.AutoRecognitionResult.VehicleModel
                            },
                        new DetectorEvent.Types.AutoRecognitionResultEx.Types.HeadlightsStatus()
                        {
                            Value = Enum.TryParse(
                                detail.AutoRecognitionResult.HeadlightsStatus.ToString(),
                                out DetectorEvent.Types.AutoRecognitionResult.Types.EHeadlightsStatus value)
                            ? value
                            : DetectorEvent.Types.AutoRecognitionResult.Types.EHeadlightsStatus.Undefined
                        },
                        detail.AutoRecognitionResult.VehicleSpeedKmph == 0d
                            ? null
                            : new DetectorEvent.Types.AutoRecognitionResultEx.Types.VehicleSpeed()
                            {
                                Value = detail.AutoRecognitionResult.VehicleSpeedKmph
                            }
                    )
                );
            });
        }

        // Runs after both recognition passes because the plateRecognized case looks up the first
        // EAutoRecognition already in the list. It runs before the typed pass so that a face
        // result built from Data takes precedence over one from Details.
        addEventDetailsFromData(detailList);

        // Starts null, and the first Rectangle detail sets it from that rectangle's Index even
        // when addRectangle skips the rectangle as empty. Any ObjectId detail that has a value
        // overwrites it wherever it appears. For example, rectangles with index 3 and 5 plus an
        // ObjectId of 9 give 9; without the ObjectId they give 3.
        int? uniqueVmdaObjectId = null;

        // Second pass over every Details entry in input order. The auto recognition entries
        // handled above fall into default here and add nothing more.
        this.Details.ForEach(detail =>
        {
            switch (detail.ValueCase)
            {
                case DetectorEvent.Types.Details.ValueOneofCase.Rectangle:
                    {
                        addRectangle(detailList, detail.Rectangle);
                        if (!uniqueVmdaObjectId.HasValue)
                        {
                            uniqueVmdaObjectId = detail.Rectangle.Index;
                        }
                        break;
                    }
                case DetectorEvent.Types.Details.ValueOneofCase.FaceRecognitionResult:
                    {
                        // Only one FaceRecognitionResult is kept: if the faceAppeared Data step or
                        // an earlier entry already added one, later entries are ignored. Gender is
                        // cast numerically, so both enums must share their integer values.
                        if (!detailList.OfType<DetectorEventDetails.FaceRecognitionResult>().Any())
                        {
                            detailList.Add(
                                new DetectorEventDetails.FaceRecognitionResult(
                                    Guid.ToGuid(),
                                    detail.FaceRecognitionResult.Age,
                                    (DetectorEventDetails.GenderType)detail.FaceRecognitionResult.Gender,
                                    detail.FaceRecognitionResult.Liveness
                                )
                            );
                        }
                        break;
                    }
                case DetectorEvent.Types.Details.ValueOneofCase.ListedItemDetectedResult:
                    {
                        var rect = new Primitive.Rectangle();
                        switch (detail.ListedItemDetectedResult.ValueCase)
                        {
                            case DetectorEvent.Types.ListedItemDetectedInfo.ValueOneofCase.ListedFaceInfo:
                                {
                                    // The third argument is true only when ExtraData carries a
                                    // type name other than "ngp"; a missing ExtraData or a null
                                    // name gives false.
                                    var score = (float)detail.ListedItemDetectedResult.ListedFaceInfo.Score;
                                    var externalSystemTypeName = detail.ListedItemDetectedResult.ListedFaceInfo.ExtraData?.ExternalSystemTypeName;
                                    detailList.Add(new DetectorEventDetails.EListedFaceDetectedInfo(
                                        detail.ListedItemDetectedResult,
                                        score,
                                        externalSystemTypeName != null && externalSystemTypeName != "ngp"));
                                    break;
                                }
                            case DetectorEvent.Types.ListedItemDetectedInfo.ValueOneofCase.ListedPlateInfo:
                                {
                                    addRectangle(detailList, rect);
                                    detailList.Add(new DetectorEventDetails.EListedLPRDetectedInfo(detail.ListedItemDetectedResult));
                                    break;
                                }
                            case DetectorEvent.Types.ListedItemDetectedInfo.ValueOneofCase.ListedObjectInfo:
                                {
                                    addRectangle(detailList, rect);
                                    break;
                                }
                        }
                        break;
                    }
                case DetectorEvent.Types.Details.ValueOneofCase.QueueDetectedResult:
                    {
                        detailList.Add(
                            new DetectorEventDetails.QueuedDetectorInfo(
                                detail.QueueDetectedResult.QueueMin,
                                detail.QueueDetectedResult.QueueMax
                            )
                        );
                        break;
                    }
                case DetectorEvent.Types.Details.ValueOneofCase.GeoPosition:
                    {
                        detailList.Add(
                            new DetectorEventDetails.GeoPositionInfo(
                                detail.GeoPosition.Latitude,
                                detail.GeoPosition.Longitude
                            )
                        );
                        break;
                    }
                case DetectorEvent.Types.Details.ValueOneofCase.Temperature:
                    {
                        // Max, Min and Avg values are copied as they are. Only Avg's unit decides
                        // the unit; it is converted by enum name, falling back to Unknown when the
                        // name has no counterpart.
                        detailList.Add(
                            new DetectorEventDetails.TemperatureInfo(
                                detail.Temperature.Max.Value,
                                detail.Temperature.Min.Value,
                                detail.Temperature.Avg.Value,
                                Enum.TryParse(detail.Temperature.Avg.Unit.ToString(), out DetectorEventDetails.ETemperatureUnit value)
                                ? value
                                : DetectorEventDetails.ETemperatureUnit.Unknown
                            )
                        );
                        break;
                    }
                case DetectorEvent.Types.Details.ValueOneofCase.BarcodeDecoded:
                    {
                        // Each barcode hypothesis contributes its own rectangle, with empty ones
                        // skipped by addRectangle, before a single EBarcodeInfo carrying all
                        // hypotheses is added.
                        detail.BarcodeDecoded.Hypotheses
                            .ForEach(h => addRectangle(detailList, h.Rectangle));

                        detailList.Add(
                            new DetectorEventDetails.EBarcodeInfo(
                                detail.BarcodeDecoded.DecodingTime,
                                detail.BarcodeDecoded.Hypotheses
                            )
                        );
                        break;
                    }
                case DetectorEvent.Types.Details.ValueOneofCase.ObjectId:
                    {
                        // An ObjectId without a value leaves the current id unchanged, whether it
                        // came from a rectangle or is still unset.
                        if (detail.ObjectId.HasValue)
                        {
                            uniqueVmdaObjectId = detail.ObjectId.Value;
                        }
                        break;
                    }
                default:
                    {
                        // Tampering is handled here under default. Every other unlisted case adds
                        // nothing.
                        if (detail.ValueCase == DetectorEvent.Types.Details.ValueOneofCase.Tampering)
                        {
                            detailList.Add(new DetectorEventDetails.ETamperingInfo(detail.Tampering.TamperTypes.ToArray()));
                        }
                        break;
                    }
            }
        });

        // An event type string that parses as a DetectorType selects that type; anything else,
        // including null or empty, maps to Embedded. Only in the Embedded case is the raw
        // EventType string forwarded in the args.
        var detectorType = transform(EventType);

        return new DetectorEventDetails.DetectorEventArgs(Guid.ToGuid(), Timestamp.ParseTimestamp(),
               getAlertState(State),
               detailList,
               OriginExt?.AccessPoint, DetectorExt?.AccessPoint, detectorType, MultiPhaseId.ToGuid(),
               detectorType == DetectorEventDetails.DetectorType.Embedded ? EventType : null, uniqueVmdaObjectId
               );
    }

    /// <summary>
    /// Adds details derived from the Data struct, looked up by property-name keys. Each event type
    /// adds at most one detail here, plus an optional TrafficAnalyzerInfo, and plateRecognized only
    /// modifies an existing detail.
    /// </summary>
    private void addEventDetailsFromData(List<DetectorEventDetails.DetectorEventDetail> detailList)
    {
        var dy = Data;
        if (dy?.Fields == null)
        {
            return;
        }

        // The module name check is ordinal and case-sensitive and runs independently of the event
        // type switch. A traffic analyzer event can therefore also get its type-specific detail.
        if (dy.Fields.TryGetValue(DRAREREX.Framework.UI.Utility.PropertyName.ModuleName, out var moduleName)
            && string.Equals(moduleName.StringValue, TRAFFIC_ANALYZER_MODULE_NAME))
        {
            detailList.Add(new DetectorEventDetails.TrafficAnalyzerInfo());
        }

        // Event type strings are matched exactly and case-sensitively; an unlisted type adds
        // nothing further.
        switch (EventType)
        {
            case "TargetLifeEvent":
                {
                    // A TargetLifeInfo is added only when an object id is present, and a missing
                    // or non-numeric lifetime becomes 0. Convert.ToInt32 rounds a double to the
                    // nearest even integer, so 2.5 becomes 2 and 3.5 becomes 4. It throws
                    // OverflowException for values outside the Int32 range.
                    if (dy.Fields.TryGetValue(DRAREREX.Framework.UI.Utility.PropertyName.ObjectId, out var objIdValue))
                    {
                        dy.Fields.TryGetValue(DRAREREX.Framework.UI.Utility.PropertyName.TargetLifetime, out var targetLifetimeValue);
                        detailList.Add(new DetectorEventDetails.TargetLifeInfo(
                            Convert.ToInt32(objIdValue.NumberValue),
                            Convert.ToInt64(targetLifetimeValue != null && targetLifetimeValue.HasNumberValue
                                ? targetLifetimeValue.NumberValue
                                : 0)));
                    }
                    break;
                }
            case "faceAppeared":
                {
                    // Each attribute stays null unless its key is present, so the result added
                    // below may carry no attributes at all. Hair type, glasses, headwear, hair
                    // color and facial hair come only from the nested FaceAttributes struct, and
                    // only when that entry holds a struct.
                    int? age = null;
                    int? gender = null;
                    bool? liveness = null;
                    int? hairType = null;
                    int? glasses = null;
                    int? headwear = null;
                    int? hairColor = null;
                    int? facialHair = null;

                    if (dy.Fields.TryGetValue(DRAREREX.Framework.UI.Utility.PropertyName.Age, out var ageValue))
                    {
                        age = Convert.ToInt32(ageValue.NumberValue);
                    }
                    if (dy.Fields.TryGetValue(DRAREREX.Framework.UI.Utility.PropertyName.Gender, out var genderValue))
                    {
                        gender = Convert.ToInt32(genderValue.NumberValue);
                    }
                    if (dy.Fields.TryGetValue(DRAREREX.Framework.UI.Utility.PropertyName.Liveness, out var livenessValue))
                    {
                        liveness = livenessValue.BoolValue;
                    }
                    if (dy.Fields.TryGetValue(DRAREREX.Framework.UI.Utility.PropertyName.FaceAttributes, out var faceAttributes)
                        && faceAttributes.StructValue != null)
                    {
                        var fields = faceAttributes.StructValue.Fields;
                        if (fields.TryGetValue(DRAREREX.Framework.UI.Utility.PropertyName.HairType, out var hairTypeValue))
                        {
                            hairType = Convert.ToInt32(hairTypeValue.NumberValue);
                        }
                        if (fields.TryGetValue(DRAREREX.Framework.UI.Utility.PropertyName.Glasses, out var glassesValue))
                        {
                            glasses = Convert.ToInt32(glassesValue.NumberValue);
                        }
                        if (fields.TryGetValue(DRAREREX.Framework.UI.Utility.PropertyName.Headwear, out var headwearValue))
                        {
                            headwear = Convert.ToInt32(headwearValue.NumberValue);
                        }
                        if (fields.TryGetValue(DRAREREX.Framework.UI.Utility.PropertyName.HairColor, out var hairColorValue))
                        {
                            hairColor = Convert.ToInt32(hairColorValue.NumberValue);
                        }
                        if (fields.TryGetValue(DRAREREX.Framework.UI.Utility.PropertyName.FacialHair, out var facialHairValue))
                        {
                            facialHair = Convert.ToInt32(facialHairValue.NumberValue);
                        }
                    }

                    // Always added for faceAppeared, which makes the typed FaceRecognitionResult
                    // case in ToDetectorEventArgs skip its own entry.
                    detailList.Add(
                        new DetectorEventDetails.FaceRecognitionResult(
                            Guid.ToGuid(),
                            age,
                            gender,
                            liveness,
                            hairType,
                            glasses,
                            headwear,
                            hairColor,
                            facialHair
                        )
                    );
                    break;
                }
            case "ObjectAttributesEvent":
                {
                    // Unlike faceAppeared, missing values here default to 0 rather than null, and
                    // the age and gender keys are looked up in lower case.
                    int age = 0;
                    int gender = 0;
                    // Defaults to a single zero element. A Clothes list replaces it entirely, so
                    // an empty list gives an empty array.
                    int[] clothes = new int[1];
                    int orientation = 0;

                    if (dy.Fields.TryGetValue(DRAREREX.Framework.UI.Utility.PropertyName.Age.ToLower(), out var ageValue))
                    {
                        age = Convert.ToInt32(ageValue.NumberValue);
                    }
                    if (dy.Fields.TryGetValue(DRAREREX.Framework.UI.Utility.PropertyName.Gender.ToLower(), out var genderValue))
                    {
                        gender = Convert.ToInt32(genderValue.NumberValue);
                    }
                    if (dy.Fields.TryGetValue(DRAREREX.Framework.UI.Utility.PropertyName.Clothes, out var clothesListValue))
                    {
                        clothes = clothesListValue.ListValue.Values.Select(v => Convert.ToInt32(v.NumberValue)).ToArray();
                    }
                    if (dy.Fields.TryGetValue(DRAREREX.Framework.UI.Utility.PropertyName.Orientation, out var orientationValue))
                    {
                        orientation = Convert.ToInt32(orientationValue.NumberValue);
                    }

                    detailList.Add(
                        new DetectorEventDetails.EPARInfo(
                            age,
                            gender,
                            clothes,
                            orientation
                        )
                    );
                    break;
                }
            case "QueryDetected":
                {
                    int queryId = 0;
                    string queryText = string.Empty;
                    int? confidence = null;

                    // Only the first hypothesis is read, and a missing or null list counts as
                    // empty. Each hypothesis field is optional, giving defaults of 0, an empty
                    // string and a null confidence. A QueryDetectedInfo is added even when there
                    // are no hypotheses.
                    if (dy.Fields.TryGetValue(DRAREREX.Framework.UI.Utility.PropertyName.Hypotheses, out var hypotheses)
                        && hypotheses.ListValue?.Values.Count > 0)
                    {
                        var hypothesis = hypotheses.ListValue.Values.First();
                        if (hypothesis.StructValue?.Fields.TryGetValue(DRAREREX.Framework.UI.Utility.PropertyName.QueryId, out var queryIdValue) ?? false)
                        {
                            queryId = Convert.ToInt32(queryIdValue.NumberValue);
                        }
                        if (hypothesis.StructValue?.Fields.TryGetValue(DRAREREX.Framework.UI.Utility.PropertyName.QueryText, out var queryTextValue) ?? false)
                        {
                            queryText = queryTextValue.StringValue;
                        }
                        if (hypothesis.StructValue?.Fields.TryGetValue(DRAREREX.Framework.UI.Utility.PropertyName.Confidence, out var confidenceValue) ?? false)
                        {
                            confidence = Convert.ToInt32(confidenceValue.NumberValue);
                        }
                    }

                    detailList.Add(
                        new DetectorEventDetails.QueryDetectedInfo(
                            queryId,
                            queryText,
                            confidence
                        )
                    );
                    break;
                }
            case "plateRecognized":
                {
                    // Adds no detail; it sets PlateColor on the first EAutoRecognition built by
                    // the recognition passes. This happens only when such a detail exists and the
                    // PlateColor entry holds a string.
                    var autoRecognition = detailList.OfType<DetectorEventDetails.EAutoRecognition>().FirstOrDefault();
                    if (autoRecognition != null
                        && dy.Fields.TryGetValue(DRAREREX.Framework.UI.Utility.PropertyName.PlateColor, out var colorValue)
                        && colorValue.HasStringValue)
                    {
                        autoRecognition.PlateColor = colorValue.StringValue;
                    }
                    break;
                }
            case "intrusion":
                {
                    // ClassType and Actions are set only from string values; the IntrusionInfo is
                    // added even when neither is present.
                    var detail = new DetectorEventDetails.IntrusionInfo();

                    if (dy.Fields.TryGetValue(DRAREREX.Framework.UI.Utility.PropertyName.ClassType, out var classTypeValue)
                        && classTypeValue.HasStringValue)
                    {
                        detail.ClassType = classTypeValue.StringValue;
                    }

                    if (dy.Fields.TryGetValue(DRAREREX.Framework.UI.Utility.PropertyName.Actions, out var actionsValue)
                        && actionsValue.HasStringValue)
                    {
                        detail.Actions = DetectorEventDetails.IntrusionInfo.ParseActions(actionsValue.StringValue);
                    }

                    detailList.Add(detail);
                    break;
                }
        }
    }

    /// <summary>
    /// Converts a position-plus-size rectangle into corner coordinates; empty rectangles add
    /// nothing. For example, X=10, Y=20, W=30, H=40 gives left 10, top 20, right 40 and bottom 60.
    /// </summary>
    private static void addRectangle(List<DetectorEventDetails.DetectorEventDetail> detail, Primitive.Rectangle rect)
    {
        if (rect.IsEmpty)
        {
            return;
        }

        detail.Add(new DetectorEventDetails.DetectorEventRectangle(rect.Index, rect.X, rect.Y, rect.X + rect.W, rect.Y + rect.H));
    }

    /// <summary>
    /// Began and Ended map by name; every other incoming state is reported as Happened.
    /// </summary>
    private static DetectorEventDetails.DetectorAlertState getAlertState(DetectorEvent.Types.AlertState state)
    {
        switch (state)
        {
            case DetectorEvent.Types.AlertState.Began:
                return DetectorEventDetails.DetectorAlertState.Began;
            case DetectorEvent.Types.AlertState.Ended:
                return DetectorEventDetails.DetectorAlertState.Ended;
            default:
                return DetectorEventDetails.DetectorAlertState.Happened;
        }
    }

    /// <summary>
    /// Enum.TryParse with this overload is case-sensitive and also accepts numeric strings. A digit
    /// string therefore maps to the DetectorType with that numeric value instead of Embedded.
    /// </summary>
    private static DetectorEventDetails.DetectorType transform(string detectorEventType)
        => Enum.TryParse(detectorEventType, out DetectorEventDetails.DetectorType detectorType)
            ? detectorType
            : DetectorEventDetails.DetectorType.Embedded;
}

}
