/*
 * Holds the serializable settings of a client layout action: role, domain, layout, monitor,
 * slideshow, target object, map, map geo position, and whether to run on the initiator. Each field
 * is saved under its Serialize name. Later fields carry MinVersion 1 or 2, and
 * GetSerializationVersion reports 2. Two properties translate between stored and public forms:
 * Object maps an empty value to a placeholder token, and MapGeoPosition packs a point and a number
 * into one semicolon-separated string.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Runtime.Serialization;

using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	[Serializable]
	public class ClientLayoutActionData : SerializableGuiActionRuleData
	{
		[Serialize("Role")]
		private string _role = string.Empty;

		[Serialize("Domain")]
		private string _domain = string.Empty;

		[Serialize("Layout")]
		private string _layout = string.Empty;

		[Serialize("Monitor")]
		private int _monitor = 0;

		[Serialize("Slideshow")]
		private int _slideshow = -1;

		[Serialize("Object")]
		private string _object = string.Empty;

		[Serialize("Map", MinVersion = 1)]
		private string _map = string.Empty;

		[Serialize("MapGeoPosition", MinVersion = 1)]
		private string _mapGeoPosition = string.Empty;

		[Serialize("ExecuteOnInitiator", MinVersion = 2)]
		private bool _executeOnInitiator = false;

		public string RoleName
		{
			get { return _role; }
			set { _role = value; }
		}

		public bool ExecuteOnInitiator
		{
			get { return _executeOnInitiator; }
			set { _executeOnInitiator = value; }
		}

		public string DomainName
		{
			get { return _domain; }
			set { _domain = value; }
		}

		public string LayoutId
		{
			get { return _layout; }
			set { _layout = value; }
		}

		public int MonitorNumber
		{
			get { return _monitor; }
			set { _monitor = value; }
		}

		public int SlideshowNumber
		{
			get { return _slideshow; }
			set { _slideshow = value; }
		}

		/// <summary>
		/// An empty or null value is stored as the literal token {cameraRef}. Reading returns
		/// string.Empty for that token, so callers never see it.
		/// </summary>
		public string Object
		{
			get 
			{
				return (_object == @"{cameraRef}") ? string.Empty : _object;
			}
			set 
			{
				_object = (value.IsNullOrEmpty()) ? @"{cameraRef}" : value;
			}
		}

		public string Map
		{
			get { return _map; }
			set { _map = value; }
		}

		public Tuple<PointF, uint> MapGeoPosition
		{
			get
			{
				// Example: "1.5;2,5;10" splits into three parts, giving point (1.5, 2.5) and 10.
				// Any other part count, including the empty default, returns null. The third part
				// uses uint.Parse, so a non-numeric value throws.
				var tmpArray = _mapGeoPosition.Split(';');
				if(tmpArray.Length != 3)
					return null;

				return new Tuple<PointF, uint>(new PointF(locationStringToFloat(tmpArray[0]), locationStringToFloat(tmpArray[1])), uint.Parse(tmpArray[2]));
			}
			set
			{
				// X and Y are formatted with the current culture, which may write a comma as the
				// decimal separator; locationStringToFloat accepts either form when reading.
				_mapGeoPosition = (value != null) ? string.Format(@"{0};{1};{2}", value.Item1.X, value.Item1.Y, value.Item2) : string.Empty;
			}
		}

		public ClientLayoutActionData() { }

		public ClientLayoutActionData(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public string GetRoleNameOrEmpty()
		{
			return _role ?? string.Empty;
		}

		protected override int GetSerializationVersion()
		{
			return 2;
		}

		private float locationStringToFloat(string location)
		{
			float ret;
			// Invariant parsing is tried first, then retried with commas turned into dots; if both
			// fail, the coordinate falls back to 0.
			if (!float.TryParse(location, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out ret) && !float.TryParse(location.Replace(',', '.'), NumberStyles.Float, NumberFormatInfo.InvariantInfo, out ret))
				return 0.0f;

			return ret;
		}
	}
}
