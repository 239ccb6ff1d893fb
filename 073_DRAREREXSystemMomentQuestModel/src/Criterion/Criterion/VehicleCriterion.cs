/*
 * Search criterion for vehicle recognition results, built from detector, color, model, vendor,
 * class, purpose, headlights, speed and direction parameters. Both constructors end in
 * initCriterion, which gives each still-null field a default and then builds ParameterList in a
 * fixed order. Data is tagged with version 3, and AcceptPersonalDataRestrictions reports the
 * result of the vehicle recognition personal data permission check.
 */
using System;
using System.Runtime.Serialization;
using DRAREREX.Framework.Utility;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using DRAREREX.BusinessLayer.Utility;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Criterion
{
    [Serializable]
    public class VehicleCriterion : SerializableCriterion
    {
        /// <summary>
        /// Equals the highest MinVersion among the fields, which is that of Color. Detector, Model,
        /// Vendor, VehicleClass, VehicleHeadlights, Speed and Direction carry no MinVersion.
        /// </summary>
        protected const int CURRENT_VERSION = 3;

        [Serialize("Detector")]
        private AccessPointParameter _detector;

        [Serialize( "Color", MinVersion=3 )]
        private VehicleColorParameter _color;

        [Serialize("Model")]
        private ModelParameter _model;

        [Serialize("Vendor")]
        private VendorParameter _vendor;

        [Serialize("VehicleClass")]
        private VehicleClassParameter _class;

        [Serialize( "VehiclePurpose", MinVersion=2 )]
        private VehiclePurposeParameter _purpose;

        [Serialize("VehicleHeadlights")]
        private VehicleHeadlightsParameter _headlights;

        [Serialize("Speed")]
        private SpeedSpanParameter _speed;

        [Serialize("Direction")]
        private VehicleDirectionParameter _direction;

        protected override int GetSerializationVersion()
        {
            return CURRENT_VERSION;
        }

        public override bool AcceptPersonalDataRestrictions()
        {
            return SecurityPermissionChecker.CheckAccessToVehicleRecognitionPersonalData();
        }

        #region Constructors
        public VehicleCriterion ()
        {
            initCriterion ();
        }

        /// <summary>
        /// Fields whose MinVersion exceeds the stored version are presumably left null by the base
        /// constructor. Version 1 data, for instance, lacks Color (3) and VehiclePurpose (2), which
        /// initCriterion then fills with defaults.
        /// </summary>
        public VehicleCriterion (SerializationInfo info, StreamingContext context) : base(info, context)
        {
            initCriterion ();
        }
        #endregion

        #region Parameter access
        protected override void FillParameterList ()
        {
            base.FillParameterList ();
            ParameterList.Add (_detector);
            ParameterList.Add (_color);
            ParameterList.Add (_model);
            ParameterList.Add (_vendor);
            ParameterList.Add (_class);
            ParameterList.Add (_purpose);
            ParameterList.Add (_headlights);
            // Speed is added as it is; this class performs no range normalization.
            ParameterList.Add (_speed);
            ParameterList.Add (_direction);
        }

        #endregion

        #region Support routines
        /// <summary>
        /// Only the detector default is created enabled and visible; the other defaults keep their
        /// own constructors' settings. The list is filled last, once every field is non-null, so
        /// none of the nine entries appended here is null.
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

            FillParameterList ();
        }
        #endregion Support routines
    }
}
