/*
 * Pair of linked polyline zones, "Zone_from" and "Zone_to", plus a three-way flag saying which
 * zone the direction runs from. The state string is the two zone states joined by '-'. Parsing
 * splits it, hands each half to its zone, and derives the flag from the zones' normal directions;
 * writing goes the other way and first pushes the flag into the zones as Left/Right directions.
 * The zones are built in init, after the base constructor has already called SetState, so an early
 * state is parked in a field and replayed once the zones exist. Any property change on either zone
 * marks this unit dirty.
 */
using System;
using System.ComponentModel;

using Drarerex.Ngp.BusinessLayer.Configuration.Domain;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
using garvito.ngp.Common.Logging;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Domain
{
    internal class RelatedZonesElementUnit : VisualElementBaseUnit, IRelatedZones
    {
        #region Constructors

        public RelatedZonesElementUnit(NgpApplicationUnit p, VisualElementType unitType)
            : base(p, unitType)
        {
            init(p, unitType);
        }

        public RelatedZonesElementUnit(NgpApplicationUnit p, VisualElementType unitType, string state)
            : base(p, unitType, state)
        {
            init(p, unitType);
        }

        #endregion

        #region Init

        /// <summary>
        /// Field initializers run before the base constructor, so these values are already in place
        /// when the base constructor calls SetState.
        /// </summary>
        private string _initialStateValue = string.Empty;
        private bool _isZonesInitialized = false;
        private IPolyline _firstZone = null;
        private IPolyline _secondZone = null;

        private void init(NgpApplicationUnit p, VisualElementType unitType)
        {
            // Each zone's element type copies the driver, group name, embedded flag and min and
            // max counts from this element's type, under its own fixed name.
            VisualElementType unitTypeDescriptionFirstZone = new VisualElementType(
                unitType.Driver, 
                unitType.GroupName, 
                "Zone_from", 
                "Zone_from", 
                unitType.IsEmbeded, 
                "polylines", 
                unitType.MinCount, 
                unitType.MaxCount);
            VisualElementType unitTypeDescriptionSecondZone = new VisualElementType(
                unitType.Driver, 
                unitType.GroupName, 
                "Zone_to",
                "Zone_to", 
                unitType.IsEmbeded, 
                "polylines", 
                unitType.MinCount, 
                unitType.MaxCount);

            if (this._unitType.Properties.ContainsKey("default"))
            {
                // The default is two polyline defaults joined by '-', e.g.
                // "0.1:0.1;0.9:0.1-0.1:0.9;0.9:0.9"; each half becomes that zone's own "default"
                // property for PolylineElementUnit.SetToDefault. Because '-' is the delimiter, no
                // coordinate in it can carry a minus sign.
                string[] defaultValues = (this._unitType.Properties["default"].DefaultValue as string).Split('-');
                if (defaultValues.Length != 2)
                {
                    throw new ArgumentException(string.Format("RelatedZonesElementUnit bad format, incorrect zones quantity: {0}", defaultValues.Length));
                }
                unitTypeDescriptionFirstZone.AddProperty(new UnitProperty("default", typeof(string), "default", defaultValues[0], true));
                unitTypeDescriptionSecondZone.AddProperty(new UnitProperty("default", typeof(string), "default", defaultValues[1], true));
            }
            else
            {
                Log.Warn("RelatedZonesElementUnit doesn't have default coordinates of zones");
            }
            // Type "polyline" makes each zone open, unfilled and without normal direction in
            // PolylineElementUnit's flag properties.
            unitTypeDescriptionFirstZone.AddProperty(new UnitProperty("type", typeof(string), "type", "polyline", true));
            unitTypeDescriptionSecondZone.AddProperty(new UnitProperty("type", typeof(string), "type", "polyline", true));
            // Zones are created without state, so they start with no points and direction None
            // until SetState or SetToDefault fills them.
            _firstZone = new PolylineElementUnit(p, unitTypeDescriptionFirstZone);
            _secondZone = new PolylineElementUnit(p, unitTypeDescriptionSecondZone);
            ((BaseUnit)FirstZone).PropertyChanged += zonesChanged;
            ((BaseUnit)SecondZone).PropertyChanged += zonesChanged;
            // Setting the flag before replaying lets the SetState call below pass its guard
            // instead of deferring again.
            _isZonesInitialized = true;
            // A deferred state is applied now.
            if (this._initialStateValue != string.Empty)
            {
                SetState(_initialStateValue);
                _initialStateValue = string.Empty;
            }
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Forwards any zone property change, including direction changes made by the State getter,
        /// as a dirty mark on this unit.
        /// </summary>
        private void zonesChanged(object sender, PropertyChangedEventArgs e)
        {
            SetDirty();
        }

        #endregion

        #region SetState

        // Инициализирует состояние объекта на основе переданного значения. Если строка пустая, то состояние
        // объекта устанавливается в значение по умолчанию. Внимание! Вызов данного метода менят состояние
        // объекта (Dirty), поэтому использовать следует только при инициализации объекта.
        protected override void SetState(string state)
        {
            // During the base constructor the zones do not exist yet, so the state is only stored
            // for init to apply.
            if (!this._isZonesInitialized)
            {
                this._initialStateValue = state;
                return; // Ignore setting state until constructor method of this class has completed
            }
            // Exactly two parts are required; an empty string gives one part and throws, as does
            // any extra '-'.
            string[] values = state.Split('-');
            if (values.Length != 2)
            {
                throw new ArgumentException(string.Format("RelatedZonesElementUnit bad format, incorrect zoneValues quantity: {0}", values.Length));
            }

            VisualElementBaseUnit firstZone = (this.FirstZone as VisualElementBaseUnit);
            VisualElementBaseUnit secondZone = (this.SecondZone as VisualElementBaseUnit);
            if (firstZone == null || secondZone == null)
            {
                throw new ArgumentException("RelatedZonesElementUnit bad format, can't cast zones to VisualElementBaseUnit");
            }
            // SetStateExternally applies the text only when the given application matches the
            // zone's own; the zones were created with the same application object passed to this
            // unit's constructor.
            firstZone.SetStateExternally(NgpApplication, values[0]);
            secondZone.SetStateExternally(NgpApplication, values[1]);
            // The direction is derived only after both zones are loaded, because it reads their
            // parsed normal directions.
            setDirection();
        }

        #endregion

        #region Public properties

        [Browsable(false)]
        public IPolyline FirstZone
        {
            get
            {
                return this._firstZone;
            }
        }

        [Browsable(false)]
        public IPolyline SecondZone
        {
            get
            {
                return this._secondZone;
            }
        }

        /// <summary>
        /// True until a state or an assignment changes it; null means the zones carry no direction.
        /// </summary>
        private bool? _isDirectionFromFirstZone = true;

        [Browsable(false)]
        public bool? IsDirectionFromFirstZone
        {
            get
            {
                return this._isDirectionFromFirstZone;
            }
            set
            {
                if (this._isDirectionFromFirstZone != value)
                {
                    this._isDirectionFromFirstZone = value;
                    OnPropertyChanged("IsDirectionFromFirstZone");
                    SetDirty();
                }
            }
        }

        // Direction setter
        private void setDirection()
        {
            var firstZoneDirection = this.FirstZone.NormalDirection;
            var secondZoneDirection = this.SecondZone.NormalDirection;
            // Only three direction pairs are accepted: None/None gives null, Left/Right gives
            // true, Right/Left gives false; anything else, such as Left/Left or Left/None, throws.
            if (firstZoneDirection == NormalDirection.None && secondZoneDirection == NormalDirection.None)
            {
                this.IsDirectionFromFirstZone = null;
            }
            else if (firstZoneDirection == NormalDirection.Left && secondZoneDirection == NormalDirection.Right)
            {
                this.IsDirectionFromFirstZone = true;
            }
            else if (firstZoneDirection == NormalDirection.Right && secondZoneDirection == NormalDirection.Left)
            {
                this.IsDirectionFromFirstZone = false;
            }
            else
            {
                throw new ArgumentException("Logic error of relatedZones element's direction");
            }
        }

        //
        // This string is a concatenation of two zones states, separated by '-'
        //
        [Browsable(false)]
        public override string State
        {
            get
            {
                PolylineElementUnit firstZone = (this.FirstZone as PolylineElementUnit);
                PolylineElementUnit secondZone = (this.SecondZone as PolylineElementUnit);
                if (firstZone == null || secondZone == null)
                {
                    throw new ArgumentException("RelatedZonesElementUnit bad format, can't cast zones to PolylineElementUnit");
                }
                // Writes the flag into the zones before reading their states, so the serialized
                // directions always follow it; e.g. true yields a first zone starting with L and a
                // second with R. Changing a zone's direction here fires zonesChanged and dirties
                // this unit.
                if (!this._isDirectionFromFirstZone.HasValue)
                {
                    this.FirstZone.NormalDirection = NormalDirection.None;
                    this.SecondZone.NormalDirection = NormalDirection.None;
                } else if (this._isDirectionFromFirstZone.Value) {
                    this.FirstZone.NormalDirection = NormalDirection.Left;
                    this.SecondZone.NormalDirection = NormalDirection.Right;
                }
                else
                {
                    this.FirstZone.NormalDirection = NormalDirection.Right;
                    this.SecondZone.NormalDirection = NormalDirection.Left;
                }
                // A zone with no points contributes an empty string, so e.g. two empty zones
                // serialize as "-".
                return firstZone.State + '-' + secondZone.State;
            }
        }
        #endregion

        #region Public Methods

        // Нужно для того, чтобы устанавливать значение по умолчанию
        public override void SetToDefault()
        {
            // If called before init finishes, there are no zones to reset yet.
            if (!this._isZonesInitialized)
            {
                return; // Ignore setting state until all zones data were initialized
            }
            VisualElementBaseUnit firstZone = (this.FirstZone as VisualElementBaseUnit);
            VisualElementBaseUnit secondZone = (this.SecondZone as VisualElementBaseUnit);
            if (firstZone == null || secondZone == null)
            {
                throw new ArgumentException("RelatedZonesElementUnit bad format, can't cast zones to VisualElementBaseUnit");
            }
            // Resets only the points of each zone; IsDirectionFromFirstZone keeps its value.
            firstZone.SetToDefault();
            secondZone.SetToDefault();
        }
        #endregion

        private const char ZONES_VALUE_DELIMETR = '-';
        private const int ZONES_QUANTITY = 2;
    }
}
