/*
 * Polyline or polygon geometry for a visual element, stored as a list of points plus a normal
 * direction. Its shape flags (closed, filled, vertical, segment, normalized) are read from the
 * unit type's properties, chiefly "type". SetState parses the compact string "flag x,y x,y ...";
 * State writes it back using the direction's first letter plus F and C suffixes taken from
 * IsFilled and IsClosed. SetToDefault takes points from the type's "default" property or falls
 * back to built-in shapes. Points and NormalDirection compare before storing and, on a real
 * change, raise PropertyChanged and mark the unit dirty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Globalization;

using Drarerex.Ngp.BusinessLayer.Configuration.Domain;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Domain
{

    internal class PolylineElementUnit : VisualElementBaseUnit, IPolyline
    {
        /// <summary>
        /// Never handed out directly; the Points getter returns a copy.
        /// </summary>
        private List<PointF> _points = new List<PointF>();
        private NormalDirection _normalDirection = NormalDirection.None;

        public PolylineElementUnit(NgpApplicationUnit p, VisualElementType unitType)
            : base(p, unitType)
        {
        }

        public PolylineElementUnit(NgpApplicationUnit p, VisualElementType unitType, string state)
            : base(p, unitType, state)
        {
        }

        //
        // The format of the state is: 
        // flag[s points] - if polyline
        // flagF-normals,flagC(F)[s points] - if area
        // flag = flagFC, where
        // flagFC is the type of normales
        // flagF is an optional flag, that indicates normales filling
        // flagC is an optional flag, that indicates that polyline is closed.
        // Every point s has format: x,y
        //
        protected override void SetState(string state)
        {
            // An empty state splits into one empty token, which the next check treats as no
            // geometry.
            string[] pointsData = state.Split(' ');
            if (pointsData.Length == 0 || pointsData[0].Length == 0)
            {
                NormalDirection = NormalDirection.None;
                Points = new PointF[0];
                return;
            }

            try
            {
                NormalDirection direction = NormalDirection.None;
                string shortedDirectionString = pointsData[0];
                // Only the first character of the flag token picks the direction; F and C suffixes
                // are not read back, because filled and closed come from the unit type. E.g. flag
                // "LC" selects Left; if several names share that letter, the last one in GetNames
                // order wins.
                string[] names = Enum.GetNames(typeof(NormalDirection));
                foreach (string name in names)
                    if(name.Substring(0, 1) == shortedDirectionString.Substring(0, 1))
                        direction = (NormalDirection)Enum.Parse(typeof(NormalDirection), name);

                // Every token after the flag is one point; e.g. "N 0.1,0.2 0.5,0.6" gives the
                // points (0.1,0.2) and (0.5,0.6).
                PointF[] points = new PointF[pointsData.Length - 1];
                // Invariant format with '.' keeps parsing independent of the machine's culture and
                // matches the '.' that State writes.
                NumberFormatInfo nfi = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
                nfi.NumberDecimalSeparator = ".";
                for (int i = 0; i < points.Length; i++)
                {
                    string[] strPoint = pointsData[i + 1].Split(',');
                    points[i].X = float.Parse(strPoint[0], nfi);
                    points[i].Y = float.Parse(strPoint[1], nfi);
                }
                // The direction is assigned before the points, and each setter raises its own
                // change notification.
                NormalDirection = direction;
                Points = points;
            }
            catch
            {
                // Any malformed point, such as a token without a comma or a non-numeric
                // coordinate, resets the whole state to no direction and no points instead of
                // keeping a partial list.
                NormalDirection = NormalDirection.None;
                Points = new PointF[0];
            }
        }

        [Browsable(false)]
        public IList<PointF> Points
        {
            get
            {
                // Returns a copy, so callers cannot change the stored points except through the
                // setter.
                return new List<PointF>(_points);
            }
            set
            {
                // Element-wise comparison avoids a change notification when the same coordinates
                // are assigned again.
                if (!areListsEqual(_points, value))
                {
                    _points = new List<PointF>(value);
                    OnPropertyChanged("Points");
                    SetDirty();
                }
            }
        }

        private static bool areListsEqual<T>(IList<T> list1, IList<T> list2)
        {
            bool retVal = false;
            // Object.Equals covers the same instance and both null; in the loop, PointF compares
            // by value.
            if (Object.Equals(list1, list2))
                retVal = true;
            else if ((list1 != null) && (list2 != null) && (list1.Count == list2.Count))
            {
                retVal = true;
                for(int i = 0; i < list1.Count; i++)
                    if (! Object.Equals(list1[i], list2[i]))
                    {
                        retVal = false;
                        break;
                    }
            }
            return retVal;
        }

        [Browsable(false)]
        public bool IsVertical
        {
            get
            {
                // IsVertical, IsSegment and HasNormalDirection each compare the type string to one
                // fixed value.
                return type == "polylineVertical";
            }
        }

        [Browsable(false)]
        public bool IsSegment
        {
            get
            {
                return type == "polylineSegment";
            }
        }

        [Browsable(false)]
        public bool HasNormalDirection
        {
            get
            {
                return type == "polylineNormalized";
            }
        }

        [Browsable(false)]
        private string type
        {
            get
            {
                // A unit type without a "type" property yields an empty string, so every
                // type-based flag is false.
                if (_unitType.Properties.ContainsKey("type"))
                    return (string)_unitType.Properties["type"].DefaultValue;
                return string.Empty;
            }
        }

        [Browsable(false)]
        public bool IsClosed
        {
            get
            {
                string vetype = type;
                // Both closedPolyline and polygon make State append C and make SetToDefault choose
                // the rectangle outline.
                return vetype == "closedPolyline" || vetype == "polygon";
            }
        }

        [Browsable(false)]
        public bool IsFilled
        {
            get
            {
                // Filled only when areaType is read-only, has a default, is typed string, and that
                // default is areaOfIgnore; every other combination returns false.
                UnitProperty areaType = _unitType.FindProperty("areaType");
                if(areaType != null)
                    if (areaType.IsReadOnly)
                        if (areaType.HasDefaultValue)
                            if (areaType.PropertyType == typeof(string))
                            {
                                string areaTypeValue = areaType.DefaultValue as string;
                                return areaTypeValue == "areaOfIgnore";
                            }

                return false;
            }
        }

        [VariableReadOnly("NotHasNormalDirection")]
        [Browsable(false)]
        public NormalDirection NormalDirection
        {
            get
            {
                return _normalDirection;
            }
            set
            {
                // Only an actual change raises PropertyChanged and marks the unit dirty.
                if (_normalDirection != value)
                {
                    _normalDirection = value;
                    OnPropertyChanged("NormalDirection");
                    SetDirty();
                }
            }
        }

        [Browsable(false)]
        public override string State
        {
            get
            {
                string sState = string.Empty;
                // With no points the state is empty, so a direction is not persisted on its own.
                if ((_points != null) && (_points.Count > 0))
                {
                    StringBuilder sbPoints = new StringBuilder();
                    for (int i = 0; i < _points.Count; i++)
                    {
                        // Formats with the current culture, then turns its decimal separator into
                        // '.', because ',' separates x from y; e.g. 0,25 under a comma culture
                        // becomes 0.25.
                        string sX = _points[i].X.ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".").Replace('/', '.');
                        string sY = _points[i].Y.ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".").Replace('/', '.');
                        sbPoints.Append(" ").Append(sX).Append(",").Append(sY);
                    }
                    // The flag is the direction's first letter followed by F and C when filled and
                    // closed; e.g. Left, closed, with points (0.1,0.2) and (0.3,0.4) gives "LC
                    // 0.1,0.2 0.3,0.4".
                    string flag = Enum.GetName(typeof(NormalDirection), _normalDirection).Substring(0, 1);
                    if(IsFilled)
                        flag += "F";
                    if(IsClosed)
                        flag += "C";
                    sState = string.Format(CultureInfo.InvariantCulture, "{0}{1}", flag, sbPoints.ToString());
                }
                return sState;
            }
        }

        public override void SetToDefault()
        {
            List<PointF> points = new List<PointF>();
            // The "default" property holds points as x:y pairs separated by ';'; e.g.
            // "0.2:0.3;0.8:0.3" gives two points.
            if (_unitType.Properties.ContainsKey("default"))
            {
                string[] defaultPoints = (_unitType.Properties["default"].DefaultValue as string).Split(';');
                foreach (string point in defaultPoints)
                {
                    string[] coords = point.Split(':');
                    // One malformed pair discards every parsed point, so the built-in shapes are
                    // used instead; a trailing ';' produces an empty entry and has the same
                    // effect.
                    if (coords.Length != 2)
                    {
                        points.Clear();
                        break;
                    }

                    // AllowDecimalPoint alone accepts no sign, so a negative coordinate here also
                    // falls back to the built-in shapes.
                    if (!float.TryParse(coords[0], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out float fX)
                        || !float.TryParse(coords[1], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out float fY))
                    {
                        points.Clear();
                        break;
                    }

                    points.Add(new PointF(fX, fY));
                }

                if (points.Count != 0)
                {
                    Points = points;
                    return;
                }
            }
                // По умолчанию замкнутый полигон - на весь сенсор, иначе наклонный отрезок вверх, чтобы было видно
                if (IsClosed)
                {
                    // Outline of a rectangle inset by 0.01 from each side of the unit square.
                    points.Add(new PointF(.01F, .01F));
                    points.Add(new PointF(.01F, .99F));
                    points.Add(new PointF(.99F, .99F));
                    points.Add(new PointF(.99F, .01F));
                }
                else
                {
                    // Detectors named PeopleCounter get a horizontal segment at y = -0.3 from x =
                    // -0.5 to 0.5; all other owners get a vertical segment at x = 0.5 from y = 0.3
                    // to 0.7.
                    var detector = NgpApplication as AVDetectorUnit;
                    if (detector != null && detector.DetectorName == "PeopleCounter")
                    {
                        points.Add(new PointF(-.5F, -.3F));
                        points.Add(new PointF(.5F, -.3F));
                    }
                    else
                    {
                        points.Add(new PointF(.5F, .3F));
                        points.Add(new PointF(.5F, .7F));
                    }
                }
            // Assigning through Points raises the change notification and marks the unit dirty
            // when the result differs.
            Points = points;
        }
    }
}
