/*
 * Map marker for a device node that adds a list of visual keys and a polyline to the parent-name
 * and pinning behaviour of IpDeviceEquipmentMarker. Both property setters call OnUpdated(true)
 * only when the stored value changes, while ChangeVisualKeys replaces the keys without any update
 * call. Serialize handles the two extra entries after the base entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Axiom.Math;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Utility;

using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.BusinessLayer.Model.Map
{
    [Serializable]
    public partial class DeviceNodeMarker : IpDeviceEquipmentMarker, IDeviceNodeMarker, IMarkerWithLine
    {
        const string ENTRY_VISUAL_KEYS = "visual_keys";
        const string ENTRY_LINE_POINTS = "points";

        private string[] _visualKeys;
        public IEnumerable<string> VisualKeys
        {
            get { return _visualKeys; }
            set
            {
                // Requires the new value to be non-null; the update event fires on the first
                // assignment or on a real change.
                if (_visualKeys == null || !_visualKeys.SequenceEqual(value))
                {
                    // The keys are copied into a new array, so later changes to the caller's
                    // sequence do not reach the marker.
                    _visualKeys = value.ToArray();
                    OnUpdated(true);
                }
            }
        }

        public void ChangeVisualKeys(IEnumerable<string> keys)
        {
            _visualKeys = keys.ToArray();
        }

        private PolylineData _points;
        public PolylineData LinePoints
        {
            get { return _points; }
            set
            {
                // When _points is null the null-conditional gives null, ?? turns it into false and
                // the negation lets the value through, so the first assignment always fires the
                // update, even when it is null.
                if (!(_points?.Equals(value) ?? false))
                {
                    _points = value;
                    OnUpdated(true);
                }
            }
        }

        /// <summary>
        /// The parent component name passed to the base is empty, which passes its non-null check;
        /// Domain is set after the base constructor has run.
        /// </summary>
        public DeviceNodeMarker(string componentName, string domain)
          : base(componentName, String.Empty)
        {
            Domain = domain;
        }

        protected DeviceNodeMarker(SerializationInfo info, StreamingContext context)
          : base(info, context) { }

        protected override void Serialize(StreamingInfo info)
        {
            base.Serialize(info);
            // The lambdas build fallback values: an empty key array and a polyline whose point
            // array is empty.
            info.Serialize(ENTRY_VISUAL_KEYS, ref _visualKeys, () => new string[] { });
            info.Serialize(ENTRY_LINE_POINTS, ref _points, () => new PolylineData() { Points = new Vector3[] { } });
        }
    }
}
