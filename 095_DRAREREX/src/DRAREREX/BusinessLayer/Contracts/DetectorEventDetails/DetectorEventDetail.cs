/*
 * Defines the detail payloads attached to detector events. Each one derives from the empty
 * DetectorEventDetail base, so a DetectorEventArgs can carry any mix of them in Details. Most
 * types are filled once in their constructors from raw ints, strings or Norvivio.Bl.Events
 * messages, casting numbers to enums and parsing text into Guids and times.
 * EAutoRecognitionHypothesis instead wraps its message and reads from it on demand.
 * FaceDetectedInfo and BlipInfo each hold a further DetectorEventArgs converted from the message's
 * inner event, so event args can contain details that contain event args.
 */
namespace DRAREREX.BusinessLayer.Contracts.DetectorEventDetails
{
    #region Using

    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using DRAREREX.BusinessLayer.Contracts.Domain;
    using DRAREREX.Framework.BaseUtils.Extensions;
    using DRAREREX.Framework.Utility;

    #endregion

    /// <summary>
    /// Abstract base with a protected empty constructor, so it cannot be created directly and
    /// serves only as the common type for the detail classes below.
    /// </summary>
    public abstract class DetectorEventDetail
    {
        protected DetectorEventDetail()
        {
        }
    }

    /// <summary>
    /// Rectangle given by its four edges plus an Index; all fields are readonly, so a value never
    /// changes after construction.
    /// </summary>
    public class DetectorEventRectangle : DetectorEventDetail
    {
        public readonly int Index;
        public readonly double Left;
        public readonly double Top;
        public readonly double Right;
        public readonly double Bottom;

        public DetectorEventRectangle(int index, double left, double top, double right, double bottom)
        {
            Index = index;
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        /// <summary>
        /// Convenience form that fixes Index at 0.
        /// </summary>
        public DetectorEventRectangle(double left, double top, double right, double bottom) : 
            this(0, left, top, right, bottom) { }

        /// <summary>
        /// Joins the five fields with semicolons in constructor order, formatting numbers with the
        /// current culture; for example Index 2, Left 0.5, Top 1, Right 3 and Bottom 4 give
        /// "2;0.5;1;3;4" when the culture uses a dot as decimal separator.
        /// </summary>
        public static string ToString(DetectorEventRectangle rect)
        {
            return string.Format($"{rect.Index};{rect.Left};{rect.Top};{rect.Right};{rect.Bottom}");
        }

        public static DetectorEventRectangle FromString(string str)
        {
            var values = str.Split(';');
            if (values.Length != 5)
            {
                throw new InvalidCastException(@"DetectorEventDetails.Rectangle string must have format: {0};{1};{2};{3};{4}");
            }

            return new DetectorEventRectangle(
                Convert.ToInt32(values[0]),
                Convert.ToDouble(values[1]),
                Convert.ToDouble(values[2]),
                Convert.ToDouble(values[3]),
                Convert.ToDouble(values[4]));
        }
    }

    public class EPARInfo : DetectorEventDetail
    {
        public EAge Age { get; }
        public GenderType Gender { get; }
        public EClothes[] Clothes { get; }
        public EOrientation Orientation { get; }

        /// <summary>
        /// Casts each raw int to its enum without a range check, so an unknown code gives an
        /// unnamed enum value rather than an error. Clothes is converted element by element into a
        /// new array, and a null clothes makes Select throw ArgumentNullException.
        /// </summary>
        public EPARInfo(int age, int gender, int[] clothes, int orientation)
        {
            Age = (EAge)age;
            Gender = (GenderType)gender;
            Clothes = clothes.Select(c => (EClothes)c).ToArray();
            Orientation = (EOrientation)orientation;
        }
    }

    public class ETamperingInfo : DetectorEventDetail
    {
        public Norvivio.Bl.Events.DetectorEvent.Types.TamperInfo.Types.ETamperType[] Types { get; }

        /// <summary>
        /// The array is stored as passed, not copied, so later changes by the caller show through
        /// Types.
        /// </summary>
        public ETamperingInfo(Norvivio.Bl.Events.DetectorEvent.Types.TamperInfo.Types.ETamperType[] types)
        {
            Types = types;
        }
    }

    public class FaceDetectedInfo : DetectorEventDetail
    {
        public DetectorEventArgs Args { get; }
        public float Score { get; }

        /// <summary>
        /// Score comes straight from the message, while Args is a whole DetectorEventArgs built
        /// from the message's inner Event by ToDetectorEventArgs.
        /// </summary>
        public FaceDetectedInfo(Norvivio.Bl.Events.SimilarObject blEvent)
        {
            Args = blEvent.Event.ToDetectorEventArgs();
            Score = blEvent.Score;
        }
    }

    public class FaceRecognitionResult : DetectorEventDetail
    {
        public Guid FaceId { get; }
        public int? Age { get; }
        public GenderType? Gender { get; }
        public FaceLivelinessType Liveliness { get; }
        public EGlasses? Glasses { get; }
        public EFacialHair? FacialHair { get; }
        public EHairColor? HairColor { get; }
        public EHairType? HairType { get; }
        public EHeadwear? Headwear { get; }

        /// <summary>
        /// Sets FaceId only; both public constructors chain here and then set the remaining
        /// properties.
        /// </summary>
        private FaceRecognitionResult(Guid faceId)
        {
            FaceId = faceId;
        }

        /// <summary>
        /// Always gives Age and Gender a value and leaves the hair, glasses, headwear and facial
        /// hair properties null.
        /// </summary>
        public FaceRecognitionResult(Guid faceId, int age, GenderType gender, bool? liveliness) : this(faceId)
        {
            Age = age;
            Gender = gender;
            Liveliness = transformFaceLiveliness(liveliness);
        }

        /// <summary>
        /// Each nullable input sets its property only when it has a value, cast to its enum
        /// unchecked; a missing one leaves the property null. For example, gender null and glasses
        /// 2 give Gender null and Glasses (EGlasses)2.
        /// </summary>
        public FaceRecognitionResult(Guid faceId, int? age, int? gender, bool? liveliness, int? hairType, int? glasses,
            int? headwear, int? hairColor, int? facialHair) : this(faceId)
        {
            Age = age;
            if (gender.HasValue)
                Gender = (GenderType)gender.Value;
            Liveliness = transformFaceLiveliness(liveliness);
            if (hairType.HasValue)
                HairType = (EHairType)hairType.Value;
            if (glasses.HasValue)
                Glasses = (EGlasses)glasses.Value;
            if (headwear.HasValue)
                Headwear = (EHeadwear)headwear.Value;
            if (hairColor.HasValue)
                HairColor = (EHairColor)hairColor.Value;
            if (facialHair.HasValue)
                FacialHair = (EFacialHair)facialHair.Value;
        }

        /// <summary>
        /// Three-way map: true gives Real, false gives Fake and null gives Unknown.
        /// </summary>
        private static FaceLivelinessType transformFaceLiveliness(bool? liveliness)
        {
            return liveliness.HasValue
                ? (liveliness.Value ? FaceLivelinessType.Real : FaceLivelinessType.Fake)
                : FaceLivelinessType.Unknown;
        }
    }

    public class GeoPositionInfo : DetectorEventDetail
    {
        public float Latitude { get; }
        public float Longitude { get; }

        public GeoPositionInfo(float latitude, float longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }
    }

    public class IntrusionInfo : DetectorEventDetail
    {
        private const string FALL_DOWN_ACTION = "Fall Down";

        public string ClassType { get; set; }

        public string[] Actions { get; set; }

        /// <summary>
        /// Returns an empty array when IsNullOrEmpty reports the text as null or empty. Otherwise
        /// every "Fall Down" is first rewritten as "FallDown", so the two-word action stays one
        /// token when the text is split on spaces; for example "Walk Fall Down" becomes "Walk
        /// FallDown" before splitting.
        /// </summary>
        public static string[] ParseActions(string value)
        {
            if (value.IsNullOrEmpty())
                return new string[0];

            return (value.Replace(FALL_DOWN_ACTION, FALL_DOWN_ACTION.Replace(" ","")))
                .SplitBySeparator(" ");
        }
    }

    public class BlipInfo : DetectorEventDetail
    {
        public DetectorEventArgs Args { get; }
        public float Score { get; }

        /// <summary>
        /// Built the same way as FaceDetectedInfo: the nested args come from the SimilarObject's
        /// inner Event and the score is copied as is.
        /// </summary>
        public BlipInfo(Norvivio.Bl.Events.SimilarObject blEvent)
        {
            Args = blEvent.Event.ToDetectorEventArgs();
            Score = blEvent.Score;
        }
    }

    public class QueryDetectedInfo : DetectorEventDetail
    {
        public QueryDetectedInfo(int queryId, string queryText, int? confidence)
        {
            QueryId = queryId;
            QueryText = queryText;
            Confidence = confidence;
        }

        public int QueryId { get; }
        public string QueryText { get; }
        public int? Confidence { get; }
    }

    public class QueuedDetectorInfo : DetectorEventDetail
    {
        public int QueueMax { get; }
        public int QueueMin { get; }

        /// <summary>
        /// Takes the minimum first and the maximum second, the reverse of the property declaration
        /// order.
        /// </summary>
        public QueuedDetectorInfo(int queueMin, int queueMax)
        {
            QueueMax = queueMax;
            QueueMin = queueMin;
        }
    }

    public class RayInfo : DetectorEventDetail
    {
        public string Label { get; }
        public double Level { get; }

        public RayInfo(string label, double level)
        {
            Label = label;
            Level = level;
        }
    }

    public class TargetLifeInfo : DetectorEventDetail
    {
        public TargetLifeInfo(int objectId, long targetLifetime)
        {
            ObjectId = objectId;
            TargetLifetime = targetLifetime;
        }

        public int ObjectId { get; }
        public long TargetLifetime { get; }
    }

    /// <summary>
    /// Carries no data; the type alone marks the detail.
    /// </summary>
    public class TrafficAnalyzerInfo : DetectorEventDetail
    {
    }

    /// <summary>
    /// Pairs a reading with its unit; VmdaObject uses it as well, for its Temperature property.
    /// </summary>
    public class Temperature
    {
        public double Value { get; }
        public ETemperatureUnit Unit { get; }

        public Temperature(double value, ETemperatureUnit unit)
        {
            Value = value;
            Unit = unit;
        }
    }

    public class TemperatureInfo : DetectorEventDetail
    {
        public Temperature Max { get; }
        public Temperature Min { get; }
        public Temperature Avg { get; }

        /// <summary>
        /// All three readings share the one unit passed in.
        /// </summary>
        public TemperatureInfo(double max, double min, double avg, ETemperatureUnit unit)
        {
            Max = new Temperature(max, unit);
            Min = new Temperature(min, unit);
            Avg = new Temperature(avg, unit);
        }
    }

    /// <summary>
    /// Event payload with readonly identity and timing fields; Details keeps the sequence reference
    /// passed in and may hold any mix of DetectorEventDetail subclasses.
    /// </summary>
    public class DetectorEventArgs : EventArgs
    {
        public IEnumerable<DetectorEventDetail> Details { get; }
        public readonly Guid EventId;
        public readonly Guid MultiPhaseSyncId;
        public readonly DateTime Timestamp;
        public readonly DetectorAlertState State;
        public readonly string Origin;
        public readonly string Detector;
        public readonly DetectorType Type;
        public readonly string EventName;
        public readonly int? UniqueVmdaObjectId;

        /// <summary>
        /// Base form: EventName and UniqueVmdaObjectId stay null and MultiPhaseSyncId is set to
        /// Guid.Empty.
        /// </summary>
        public DetectorEventArgs(Guid id, DateTime timestamp, DetectorAlertState state,
            IEnumerable<DetectorEventDetail> details, string origin, string detector, DetectorType eventType)
        {
            EventId = id;
            Timestamp = timestamp;
            State = state;
            Details = details;
            Origin = origin;
            Detector = detector;
            Type = eventType;

            MultiPhaseSyncId = Guid.Empty;
        }

        /// <summary>
        /// Runs the base constructor first, then overwrites MultiPhaseSyncId and sets the optional
        /// name and object id.
        /// </summary>
        public DetectorEventArgs(Guid id, DateTime timestamp, DetectorAlertState state,
            IEnumerable<DetectorEventDetail> details, string origin, string detector, DetectorType eventType,
            Guid multiPhaseSyncId, string eventName = null, int? uniqueVmdaObjectId = null)
            : this(id, timestamp, state, details, origin, detector, eventType)
        {
            MultiPhaseSyncId = multiPhaseSyncId;
            EventName = eventName;
            UniqueVmdaObjectId = uniqueVmdaObjectId;
        }

        /// <summary>
        /// Leaves every member at its default: Guid.Empty ids, a DateTime.MinValue timestamp, null
        /// strings and null Details.
        /// </summary>
        public DetectorEventArgs()
        {
        }
    }

    //LPR
    public class EAutoRecognition : DetectorEventDetail
    {
        /// <summary>
        /// Unlike most details this class has public setters and no explicit constructor, so its
        /// values are assigned after creation.
        /// </summary>
        public Norvivio.Bl.Events.DetectorEvent.Types.AutoRecognitionResultEx.Types.Direction Direction { get; set; }
        public IEnumerable<EAutoRecognitionHypothesis> Hypotheses { get; set; }
        public string PlateColor { get; set; }
    }

    public class EAutoRecognitionHypothesis : DetectorEventDetail
    {
        /// <summary>
        /// The wrapped message is read on each access for PlateFull, PlateCountry and PlateState,
        /// while PlateRectangle is copied once in the constructor.
        /// </summary>
        private readonly Norvivio.Bl.Events.DetectorEvent.Types.AutoRecognitionHypotheses _hypothesis;
        private DateTime _timeBest;
        public string PlateFull => _hypothesis.PlateFull;
        public Norvivio.Bl.Primitive.Rectangle PlateRectangle { get; }
        public DateTime TimeBest => getTimeBest();
        public string PlateCountry => _hypothesis.Country;
        public string PlateState => _hypothesis.PlateState;

        public EAutoRecognitionHypothesis(Norvivio.Bl.Events.DetectorEvent.Types.AutoRecognitionHypotheses hypothesis)
        {
            _hypothesis = hypothesis;
            PlateRectangle = _hypothesis.PlateRectangle;
        }

        /// <summary>
        /// Parses the message's TimeBest on first read and caches the result in _timeBest.
        /// DateTime.MinValue doubles as the not-yet-parsed marker, so an empty TimeBest returns
        /// MinValue and is checked again on every read.
        /// </summary>
        private DateTime getTimeBest()
        {
            if (_timeBest == DateTime.MinValue && !_hypothesis.TimeBest.IsNullOrEmpty())
            {
                _timeBest = _hypothesis.TimeBest.ParseTimestamp();
            }
            return _timeBest;
        }
    }

    public class EBarcodeInfo : DetectorEventDetail
    {
        public DateTime DecodingTime { get; }
        public IEnumerable<Norvivio.Bl.Events.DetectorEvent.Types.BarcodeHypotheses> Hypotheses { get; }

        public EBarcodeInfo(string decodingTime, IEnumerable<Norvivio.Bl.Events.DetectorEvent.Types.BarcodeHypotheses> hypotheses)
        {
            DecodingTime = Convert.ToDouble(decodingTime).FromUnixTimeMilliseconds().ToLocalTime();
            Hypotheses = hypotheses;
        }
    }

    /// <summary>
    /// Common base for matches against a list: the three string ids become Guids through ToGuid,
    /// the matched event time is parsed with ParseTimestamp and converted to local time, and the
    /// source object is kept as DetectedInfo.
    /// </summary>
    public abstract class EListedAbstractDetectedInfo<T> : DetectorEventDetail
        where T : class
    {
        public Guid ListId { get; }
        public Guid ListedId { get; }
        public Guid MatchedId { get; }
        public DateTime AppearanceLocalTime { get; }
        public T DetectedInfo { get; }

        protected EListedAbstractDetectedInfo(T detectedInfo, string listId, string listedItemId, string matchedEventId,
            string matchedEventTime)
        {
            ListId = listId.ToGuid();
            ListedId = listedItemId.ToGuid();
            MatchedId = matchedEventId.ToGuid();

            AppearanceLocalTime = matchedEventTime.ParseTimestamp().ToLocalTime();
            DetectedInfo = detectedInfo;
        }
    }

    /// <summary>
    /// Passes the message's own list, item, event and time fields to the base and adds nothing.
    /// </summary>
    public class EListedLPRDetectedInfo : EListedAbstractDetectedInfo<Norvivio.Bl.Events.DetectorEvent.Types.ListedItemDetectedInfo>
    {
        public EListedLPRDetectedInfo(Norvivio.Bl.Events.DetectorEvent.Types.ListedItemDetectedInfo info)
            : base(info, info.ListId, info.ListedItemId, info.MatchedEventId, info.MatchedEventTime)
        {            
        }
    }

    public class EListedFaceDetectedInfo : EListedAbstractDetectedInfo<Norvivio.Bl.Events.DetectorEvent.Types.ListedItemDetectedInfo>
    {
        public float Score { get; }

        public bool IsExternal { get; }

        public GenderType Gender { get; }

        public int Age { get; }

        /// <summary>
        /// Adds the caller's score and external flag, and takes Age and Gender from the message,
        /// with Gender cast to GenderType unchecked.
        /// </summary>
        public EListedFaceDetectedInfo(Norvivio.Bl.Events.DetectorEvent.Types.ListedItemDetectedInfo info, float score, bool isExternal)
            : base(info, info.ListId, info.ListedItemId, info.MatchedEventId, info.MatchedEventTime)
        {
            Score = score;
            IsExternal = isExternal;
            Gender = (GenderType)info.Gender;
            Age = info.Age;
        }
    }

    public class EVehicleInfo : DetectorEventDetail
    {
        public Norvivio.Bl.Events.DetectorEvent.Types.AutoRecognitionResultEx.Types.VehicleClass VehicleClass { get; }
        public Norvivio.Bl.Events.DetectorEvent.Types.AutoRecognitionResultEx.Types.VehiclePurpose VehiclePurpose { get; }
        public Norvivio.Bl.Events.DetectorEvent.Types.AutoRecognitionResultEx.Types.VehicleColor VehicleColor { get; }
        public Norvivio.Bl.Events.DetectorEvent.Types.AutoRecognitionResultEx.Types.VehicleBrand VehicleBrand { get; }
        public Norvivio.Bl.Events.DetectorEvent.Types.AutoRecognitionResultEx.Types.VehicleModel VehicleModel { get; }
        public Norvivio.Bl.Events.DetectorEvent.Types.AutoRecognitionResultEx.Types.HeadlightsStatus HeadlightsStatus { get; }
        public Norvivio.Bl.Events.DetectorEvent.Types.AutoRecognitionResultEx.Types.VehicleSpeed VehicleSpeed { get; }
        public int? AxleAmount { get; }
        public Norvivio.Bl.Events.DetectorEvent.Types.AutoRecognitionResultEx.Types.PlateType PlateType { get; }
        public Norvivio.Bl.Events.DetectorEvent.Types.AutoRecognitionResultEx.Types.VehicleSubclass VehicleSubclass { get; }

        /// <summary>
        /// The first seven values are required; axle count, plate type and subclass default to null
        /// when omitted.
        /// </summary>
        public EVehicleInfo(Norvivio.Bl.Events.DetectorEvent.Types.AutoRecognitionResultEx.Types.VehicleClass vehicleClass, Norvivio.Bl.Events.DetectorEvent.Types.AutoRecognitionResultEx.Types.VehiclePurpose vehiclePurpose, Norvivio.Bl.Events.DetectorEvent.Types.AutoRecognitionResultEx.Types.VehicleColor vehicleColor, Norvivio.Bl.Events.DetectorEvent.Types.AutoRecognitionResultEx.Types.VehicleBrand vehicleBrand, Norvivio.Bl.Events.DetectorEvent.Types.AutoRecognitionResultEx.Types.VehicleModel vehicleModel, Norvivio.Bl.Events.DetectorEvent.Types.AutoRecognitionResultEx.Types.HeadlightsStatus headlightsStatus, Norvivio.Bl.Events.DetectorEvent.Types.AutoRecognitionResultEx.Types.VehicleSpeed vehicleSpeed, int? axleAmount = null, Norvivio.Bl.Events.DetectorEvent.Types.AutoRecognitionResultEx.Types.PlateType plateType = null, Norvivio.Bl.Events.DetectorEvent.Types.AutoRecognitionResultEx.Types.VehicleSubclass vehicleSubclass = null)
        {
            VehicleClass = vehicleClass;
            VehiclePurpose = vehiclePurpose;
            VehicleColor = vehicleColor;
            VehicleBrand = vehicleBrand;
            VehicleModel = vehicleModel;
            HeadlightsStatus = headlightsStatus;
            VehicleSpeed = vehicleSpeed;
            AxleAmount = axleAmount;
            PlateType = plateType;
            VehicleSubclass = vehicleSubclass;
        }
    }
}
