/*
 * Wraps a detector event, unpacked by the base class from a server-client message, as a system
 * event. The constructor copies the alert state, origin, detector access point, detector name and
 * event type from the message. The rectangle, archive time and extra localization text are built
 * lazily by parseDetectorDetails. The first read of DetectorRectangle, ArchiveTime or
 * LocalizationText triggers it, and _detailsParsed limits it to one pass per instance. Equality
 * and hashing add State to the base Id identity, so the appearance and the disappearance of one
 * event differ.
 */
namespace DRAREREX.BusinessLayer.Model.SystemEvents
{
    using global::System;
    using global::System.Linq;

    using Norvivio.Bl.Events;
    using Norvivio.Bl.Primitive;

    using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
    using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
    using DRAREREX.BusinessLayer.Contracts.LogicalObjects.DetectorEventDetails;
    using DRAREREX.BusinessLayer.Contracts.SystemEvents;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.UI.LocalizableResources;
    using DRAREREX.Framework.UI.Utility;

    using DetectorEvent = Norvivio.Bl.Events.DetectorEvent;

    /// <summary>
    /// Represents detector system event.
    /// </summary>
    public class DetectorSystemEvent : SystemEvent<DetectorEvent>, IDetectorSystemEvent
    {
        /// <summary>
        /// Starts as EventTime and can be replaced during parsing by a listed item's appearance
        /// time or a barcode's decoding time; when several such details occur, the last one in the
        /// list wins.
        /// </summary>
        private DateTime _appearanceTime;

        /// <summary>
        /// Set at the very start of parsing, so a pass that returns early on null Details is not
        /// repeated on later reads.
        /// </summary>
        private bool _detailsParsed;

        private DetectorEventArgs _details;

        /// <summary>
        /// Remains null when no detail yields a rectangle, for example when every recognition
        /// detail has no hypotheses.
        /// </summary>
        private DetectorEventRectangle _detectorRectangle;

        /// <summary>
        /// Remains null until the first append; C# concatenation treats null as empty, so the
        /// accumulated text always begins with ", ".
        /// </summary>
        private string _additionalLocalizationText;

        /// <summary>
        /// Инициализирует экземпляр класса <see cref="DetectorSystemEvent"/>.
        /// </summary>
        /// <param name="blEvent">Событие сервер-клиент.</param>
        /// <param name="domain">Домен.</param>
        public DetectorSystemEvent(Event blEvent, string domain)
            : base(blEvent, domain)
        {
            // tt is the DetectorEvent that the base constructor unpacked from the message body, so
            // it can be read here.
            this.State = this.tt.State;
            this.EventObject = this.tt.OriginExt;
            ComponentRef detectorExt = this.tt.DetectorExt;
            this.Detector = detectorExt.AccessPoint;
            this.DetectorTypeName = detectorExt.FriendlyName;
            this.DetectorEventType = this.tt.EventType;
            // Reading EventTime builds and caches Meta through GetTimestamp and GetGuid, which
            // read tt; the archive time equals this value unless a detail overrides it.
            this._appearanceTime = this.EventTime;
        }

        /// <summary>
        /// Возвращает флаг появления или исчезновения события.
        /// </summary>
        public DetectorEvent.Types.AlertState State { get; }

        /// <summary>
        /// Возвращает идентификатор события.
        /// </summary>
        public string Detector { get; }

        /// <summary>
        /// Возвращает наименование детектора.
        /// </summary>
        public string DetectorTypeName { get; }

        /// <summary>
        /// Возвращает тип детектора.
        /// </summary>
        public string DetectorEventType { get; }

        /// <summary>
        /// Возвращает прямоугольник детектора.
        /// </summary>
        public DetectorEventRectangle DetectorRectangle
        {
            get
            {
                // The parse fills the rectangle, the appearance time and the text together, so any
                // of the three getters may be the one that runs it.
                if (!this._detailsParsed)
                {
                    this.parseDetectorDetails();
                }
                return this._detectorRectangle;
            }
        }

        /// <summary>
        /// Возвращает время началы события.
        /// </summary>
        public override DateTime ArchiveTime
        {
            get
            {
                if (!this._detailsParsed)
                {
                    this.parseDetectorDetails();
                }
                return this._appearanceTime;
            }
        }

        /// <summary>
        /// Возвращает аргументы детектора.
        /// </summary>
        public DetectorEventArgs Details => this._details ?? (this._details = this.tt.ToDetectorEventArgs());

        /// <summary>
        /// Возвращает объект.
        /// </summary>
        public override ComponentRef EventObject { get; }

        protected override string GetTimestamp()
        {
            return this.tt.Timestamp;
        }

        protected override string GetGuid()
        {
            return this.tt.Guid;
        }

        /// <summary>
        /// Appends the parsed detail pairs to the base localization. For example, base text
        /// "Barcode" plus a hypothesis with type "QR" and text "X1" gives "Barcode, &lt;type
        /// label&gt; = "QR", &lt;text label&gt; = "X1"".
        /// </summary>
        protected override string GetLocalization()
        {
            string localization = base.GetLocalization();

            if (!this._detailsParsed)
            {
                this.parseDetectorDetails();
            }

            return this._additionalLocalizationText.IsNullOrEmpty()
                           ? localization
                           : localization + this._additionalLocalizationText;
        }

        /// <summary>
        /// Walks the details in order. Later rectangle or time details overwrite earlier ones, and
        /// text details accumulate. The Details getter converts and caches the arguments on its
        /// first call.
        /// </summary>
        private void parseDetectorDetails()
        {
            this._detailsParsed = true;
            if (this.Details == null)
            {
                return;
            }

            foreach (DetectorEventDetail detail in this.Details.Details)
            {
                switch (detail)
                {
                    // An explicit rectangle is used as given; a later recognition detail with
                    // hypotheses replaces it.
                    case DetectorEventRectangle detectorEventRectangle:
                        this._detectorRectangle = detectorEventRectangle;
                        break;
                    case EAutoRecognition autoRecognition:
                        // Inside the foreach, continue and break both move to the next detail; the
                        // plate rectangle of the last hypothesis is taken.
                        if (autoRecognition.Hypotheses.IsNullOrEmpty())continue;
                        this._detectorRectangle = parseRectangle(autoRecognition.Hypotheses.Last().PlateRectangle);
                        break;
                    // A missing plate type adds nothing to the text.
                    case EVehicleInfo vehicleInfo:
                        if (vehicleInfo.PlateType == null)
                        {
                            continue;
                        }
                        this.appendLocalizationText(
                            StringResources.LPRSearchRuleView_PlateType,
                            vehicleInfo.PlateType.Value.ToLocalizedString());
                        break;
                    case EListedAbstractDetectedInfo<DetectorEvent.Types.ListedItemDetectedInfo> item:
                        // For listed-item detections, the item's local appearance time becomes the
                        // archive time.
                        this._appearanceTime = item.AppearanceLocalTime;
                        break;
                    case EBarcodeInfo barcodeInfo:
                        // The decoding time is set before the hypotheses check, so it applies even
                        // when there are no hypotheses.
                        this._appearanceTime = barcodeInfo.DecodingTime;
                        if (barcodeInfo.Hypotheses.IsNullOrEmpty())
                        {
                            continue;
                        }
                        // Only the first hypothesis contributes. Its type is added only when it is
                        // non-empty, but its text is always added.
                        DetectorEvent.Types.BarcodeHypotheses firstHypothesis = barcodeInfo.Hypotheses.First();
                        if (!firstHypothesis.BarcodeType.IsNullOrEmpty())
                        {
                            this.appendLocalizationText(
                                StringResources.ArchiveFragmentsSearch_BarcodeType,
                                firstHypothesis.BarcodeType);
                        }
                        this.appendLocalizationText(
                            StringResources.BarcodeEvent_ToolTip_Text,
                            firstHypothesis.Text);
                        break;
                    // Adds four pairs in a fixed order: age, gender, clothes and orientation.
                    // Clothes are localized one by one and joined with ", ", for example "Coat,
                    // Hat".
                    case EPARInfo parInfo:
                        this.appendLocalizationText(StringResources.PARSearchRuleView_Age,
                                                    parInfo.Age.EnumToLocalizedString());
                        this.appendLocalizationText(StringResources.ParameterView_GenderParameter,
                                                    parInfo.Gender.EnumToLocalizedString());
                        this.appendLocalizationText(StringResources.PARSearchRuleView_Clothes,
                                                    string.Join(", ", parInfo.Clothes.Select(
                                                                    c => c.EnumToLocalizedString())));
                        this.appendLocalizationText(StringResources.PARSearchRuleView_Orientation,
                                                    parInfo.Orientation.EnumToLocalizedString());
                        break;
                    // The query is shown as "id. text", e.g. QueryId 3 and QueryText "red car"
                    // give "3. red car"; it is skipped when the text is empty.
                    case QueryDetectedInfo queryDetectedInfo:
                        if (!queryDetectedInfo.QueryText.IsNullOrEmpty())
                        {
                            this.appendLocalizationText(
                                StringResources.ParameterView_TextQuery,
                                $"{queryDetectedInfo.QueryId}. {queryDetectedInfo.QueryText}");
                        }

                        // Without a confidence the case ends here; otherwise the value is added
                        // using the current culture's default number format.
                        if (!queryDetectedInfo.Confidence.HasValue)
                        {
                            continue;
                        }

                        this.appendLocalizationText(
                            StringResources.ParameterView_Confidence,
                            queryDetectedInfo.Confidence.Value.ToString());
                        break;
                    // All tampering types are localized and joined into one value, e.g. two types
                    // give "A, B".
                    case ETamperingInfo tamperingInfo:
                        this.appendLocalizationText(
                            StringResources.ParameterView_TamperingType,
                            string.Join(", ", tamperingInfo.Types.Select(
                                            t => t.EnumToLocalizedString())));
                        break;
                    // Each face attribute is added only when present, in the order facial hair,
                    // glasses, hair color, hair type, headwear; the headwear check ends the case
                    // when it is absent.
                    case FaceRecognitionResult faceRecognitionResult:
                        if (faceRecognitionResult.FacialHair.HasValue)
                        {
                            this.appendLocalizationText(
                                StringResources.ParameterView_FacialHairParameter,
                                faceRecognitionResult.FacialHair.Value.EnumToLocalizedString());
                        }

                        if (faceRecognitionResult.Glasses.HasValue)
                        {
                            this.appendLocalizationText(
                                StringResources.ParameterView_GlassesParameter,
                                faceRecognitionResult.Glasses.Value.EnumToLocalizedString());
                        }

                        if (faceRecognitionResult.HairColor.HasValue)
                        {
                            this.appendLocalizationText(
                                StringResources.ParameterView_HairColorParameter,
                                faceRecognitionResult.HairColor.Value.EnumToLocalizedString());
                        }

                        if (faceRecognitionResult.HairType.HasValue)
                        {
                            this.appendLocalizationText(
                                StringResources.ParameterView_HairTypeParameter,
                                faceRecognitionResult.HairType.Value.EnumToLocalizedString());
                        }

                        if (!faceRecognitionResult.Headwear.HasValue)
                        {
                            continue;
                        }

                        this.appendLocalizationText(
                            StringResources.ParameterView_HeadwearParameter,
                            faceRecognitionResult.Headwear.Value.EnumToLocalizedString());
                        break;
                    // The class type and the actions are added separately, each only when
                    // non-empty, through the intrusion info's localizing helpers.
                    case IntrusionInfo intrusionInfo:
                        if (!intrusionInfo.ClassType.IsNullOrEmpty())
                        {
                            this.appendLocalizationText(StringResources.ParameterView_ObjectTypeParameter,
                                                        intrusionInfo.ToLocalizedClassType());
                        }

                        if (!intrusionInfo.Actions.IsNullOrEmpty())
                        {
                            this.appendLocalizationText(StringResources.ParameterView_ActionParameter,
                                                        intrusionInfo.ToLocalizedAction());
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Each call appends one pair of the form ", label = "value"", for example ", Age =
        /// "Adult"".
        /// </summary>
        private void appendLocalizationText(string key, string value)
        {
            this._additionalLocalizationText += ", " + key + " = \"" + value + "\"";
        }

        /// <summary>
        /// Converts an origin-plus-size rectangle into corner coordinates. X=10, Y=20, W=30, H=40
        /// gives left 10, top 20, right 40, bottom 60, with Index passed first.
        /// </summary>
        private static DetectorEventRectangle parseRectangle(Rectangle rectangle)
        {
            return new DetectorEventRectangle(rectangle.Index, rectangle.X, rectangle.Y,
                                              rectangle.X + rectangle.W, rectangle.Y + rectangle.H);
        }

        /// <summary>
        /// Возвращает хэш код.
        /// </summary>
        /// <returns>Хэш код.</returns>
        public override int GetHashCode()
        {
            // Includes State so that the hash agrees with Equals, which also compares State.
            return HashCodeUtility.GetHashForObjects(
                base.GetHashCode(),
                this.State
                );
        }

        /// <summary>
        /// Проверяет, является ли данное событие идентичным переданному.
        /// </summary>
        /// <param name="obj">Другое событие.</param>
        /// <returns>Результат проверки.</returns>
        public override bool Equals(ISystemEvent obj)
        {
            // The base check compares Ids. Two events match only if both are detector events with
            // the same Id and the same State, so a disappearance is not equal to its appearance.
            if (!base.Equals(obj))
            {
                return false;
            }

            if (obj is DetectorSystemEvent detectorSystemEvent)
            {
                return detectorSystemEvent.State == this.State;
            }
            return false;
        }
    }
}
