/*
 * Map marker for counters that adds a polyline and its color to the base marker data. Each setter
 * raises the marker's update notification only when the value changes. Serialize writes the base
 * entries first, then the line's points and color.
 */
using Axiom.Math;
using Newtonsoft.Json;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.Utility;
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace DRAREREX.System.Map
{
	[Serializable]
	public class CounterMarker : Marker, IMarkerWithLine
	{
		public const string COMPONENT_TYPE = "Counter";

		private const string ENTRY_LINE_POINTS = "points";
		private const string ENTRY_LINE_COLOR = "color";

		private PolylineData _points;
		public PolylineData LinePoints
		{
			get
			{
				return _points;
			}
			set
			{
				// When no line is set yet, the null-conditional yields false, so any assignment is
				// stored and reported, even null.
				if (!(_points?.Equals(value) ?? false))
				{
					_points = value;
					this.OnUpdated(true);
				}
			}
		}

		private Color _lineColor = Color.Green;
		public Color LineColor
		{
			get
			{
				return _lineColor;
			}
			set
			{
				if (_lineColor != value)
				{
					_lineColor = value;
					this.OnUpdated(true);
				}
			}
		}

		public CounterMarker(string componentName)
		   : base(componentName, COMPONENT_TYPE, Vector3.Zero)
		{
		}

		protected CounterMarker(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		protected override void Serialize(StreamingInfo info)
		{
			base.Serialize(info);

			info.Serialize(ENTRY_LINE_POINTS, ref _points, () => new PolylineData()
			{
				Points = new Vector3[0],
			});

			info.Serialize(ENTRY_LINE_COLOR, ref _lineColor, Color.Green);
		}
	}
}
