/*
 * Search criterion for license plate recognition results, made of a fixed set of parameters:
 * detector, plate, color, model, vendor, class, purpose, headlights, speed, direction and axle
 * count. Both constructors end in initCriterion, which gives each still-null field a default and
 * then builds ParameterList in a fixed order. Serialized data is tagged with version 8, and the
 * MinVersion value on each field marks the data version that field first appears in.
 * AcceptPersonalDataRestrictions reports the result of the license plate personal data permission
 * check.
 */
using System;
using System.Runtime.Serialization;
using DRAREREX.Framework.Utility;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using DRAREREX.BusinessLayer.Utility;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Criterion
{
    [Serializable]
    public class LPRCriterion : SerializableCriterion
    {
        /// <summary>
        /// Equals the highest MinVersion among the fields below, which is that of Color.
        /// </summary>
        protected const int CURRENT_VERSION = 8;

        [Serialize("Detector", MinVersion=4)]
        private AccessPointParameter _detector;

        [Serialize("LPR")] 
        private LPRParameter _lpr;

        [Serialize( "Color", MinVersion=8 )]
        private VehicleColorParameter _color;

        [Serialize("Model", MinVersion=3)]
        private ModelParameter _model;

        [Serialize("Vendor", MinVersion=3)]
        private VendorParameter _vendor;

        [Serialize("VehicleClass", MinVersion=3)]
        private VehicleClassParameter _class;

        [Serialize( "VehiclePurpose", MinVersion=6 )]
        private VehiclePurposeParameter _purpose;

        [Serialize("VehicleHeadlights", MinVersion=3)]
        private VehicleHeadlightsParameter _headlights;

        [Serialize("Speed", MinVersion=5)]
        private SpeedSpanParameter _speed;

        [Serialize("Direction", MinVersion=5)]
        private VehicleDirectionParameter _direction;

        [Serialize("AxleCount", MinVersion=7)]
        private VehicleAxleCountParameter _axleCount;

        protected override int GetSerializationVersion()
        {
            return CURRENT_VERSION;
        }

        #region Constructors
        public LPRCriterion ()
        {
            initCriterion ();
        }

        /// <summary>
        /// Fields whose MinVersion exceeds the stored data's version are presumably left null by
        /// the base constructor. For example, version 5 data has no Color (8), VehiclePurpose (6)
        /// or AxleCount (7), and initCriterion fills those three with defaults.
        /// </summary>
        public LPRCriterion (SerializationInfo info, StreamingContext context) : base(info, context)
        {
            initCriterion ();
        }
        #endregion

        public override bool AcceptPersonalDataRestrictions()
        {
            return SecurityPermissionChecker.CheckAccessToLicensePlateRecognitionPersonalData();
        }

        #region Parameter access
        protected override void FillParameterList ()
        {
            base.FillParameterList ();
            ParameterList.Add (_detector);
            ParameterList.Add (_lpr);
            ParameterList.Add (_color);
            ParameterList.Add (_model);
            ParameterList.Add (_vendor);
            ParameterList.Add (_class);
            ParameterList.Add (_purpose);
            ParameterList.Add (_headlights);
            // The speed range is normalized on every list build, including the one after
            // deserialization. _speed must be non-null here, which initCriterion ensures before it
            // calls this method.
            _speed.NormalizeSpeedRange();
            ParameterList.Add (_speed);
            ParameterList.Add (_direction);
            ParameterList.Add (_axleCount);
        }

        #endregion

        #region Support routines
        /// <summary>
        /// Only the detector and plate defaults are created enabled and visible; the other defaults
        /// keep whatever their own constructors set. The list is filled last, after every field is
        /// non-null, so none of the entries appended here is null.
        /// </summary>
        private void initCriterion ()
        {
            if (_detector == null)
            {
                _detector = new AccessPointParameter
                {
                    Enabled = true,
                    IsVisible = true
                };
            }

            if (_lpr == null)
            {
                _lpr = new LPRParameter
                {
                    Enabled = true,
                    IsVisible = true
                };
            }

            if (_color == null)
            {
                _color = new VehicleColorParameter ();
            }

            if (_model == null)
            {
                _model = new ModelParameter ();
            }

            if (_vendor == null)
            {
                _vendor = new VendorParameter ();
            }

            if (_class == null)
            {
                _class = new VehicleClassParameter ();
            }

            if (_purpose == null)
            {
                _purpose = new VehiclePurposeParameter ();
            }

            if (_headlights == null)
            {
                _headlights = new VehicleHeadlightsParameter ();
            }

            if (_speed == null)
            {
                _speed = new SpeedSpanParameter ();
            }

            if (_direction == null)
            {
                _direction = new VehicleDirectionParameter ();
            }

            if (_axleCount == null)
            {
                _axleCount = new VehicleAxleCountParameter ();
            }

            FillParameterList ();
        }
        #endregion Support routines
    }
}
