/*
 * A map marker that links to another map identified by a Guid, which it adds to the base marker's
 * serialized data under its own entry key.
 */
namespace DRAREREX.System.Map
{
	using global::System;
	using global::System.Drawing;
	using global::System.Runtime.Serialization;
	using BusinessLayer.Contracts.Map;

	[Serializable]
	public class TransitionToLinkedMapMarker : Marker, ITransitionToLinkedMapMarker
	{
		#region Private constants

		private const string ENTRY_LINKED_MAP = "linkedMap";

		#endregion

		#region Public constants

		public const string COMPONENT_TYPE = "TransitionToLinkedMap";

		#endregion

		#region Public members

		public Guid LinkedMap { get; set; }

		#endregion

		#region Constructors

		public TransitionToLinkedMapMarker(string componentName, Guid linkedMap, PointF position)
			: base(componentName, COMPONENT_TYPE, position)
		{
			LinkedMap = linkedMap;
		}

		public TransitionToLinkedMapMarker(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// With no serialization info, LinkedMap keeps its default value instead of being read.
			if (info == null) return;

			LinkedMap = (Guid)info.GetValue(ENTRY_LINKED_MAP, typeof(Guid));
		}

		#endregion

		#region Public methods

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);

			// Stored with an explicit Guid type, matching the cast in the deserialization
			// constructor.
			info.AddValue(ENTRY_LINKED_MAP, LinkedMap, typeof(Guid));
		}

		#endregion
	}
}
