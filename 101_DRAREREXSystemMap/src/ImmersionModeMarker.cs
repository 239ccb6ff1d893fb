/*
 * A map marker that adds no state of its own to the base marker; it only supplies its component
 * type string and a position on construction.
 */
namespace DRAREREX.System.Map
{
	using global::System;
	using global::System.Drawing;
	using global::System.Runtime.Serialization;
	
	[Serializable]
	public class ImmersionModeMarker: Marker, BusinessLayer.Contracts.Map.IImmersionModeMarker
	{
		#region Public constants

		public const string COMPONENT_TYPE = "ImmersionModeMarker";

		#endregion

		#region Constructors

		public ImmersionModeMarker(string componentName, PointF position)
			: base(componentName, COMPONENT_TYPE, position)
		{
		}

		public ImmersionModeMarker(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		#endregion
	}
}
