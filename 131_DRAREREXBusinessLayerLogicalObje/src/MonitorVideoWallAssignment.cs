/*
 * Records which numbered monitor sits at which point on a video wall. Serialization goes through
 * SerializableObject, which handles a version entry under the key returned by GetVersionEntry, and
 * this class adds the number and the location. Two assignments are equal when both number and
 * location match, against any IMonitorVideoWallAssignment. Location stays settable, so changing it
 * changes equality but not the hash, which depends only on Number.
 */
namespace DRAREREX.BusinessLayer.LogicalObjects
{
	using global::System;
	using global::System.Drawing;
	using global::System.Runtime.Serialization;
	using Contracts.LogicalObjects;
	using Framework.Utility;
	using Framework.UI.Utility;
	using DRAREREX.BusinessLayer.Contracts;

	[Serializable]
	public class MonitorVideoWallAssignment 
        : SerializableObject
		, IMonitorVideoWallAssignment
		, IEquatable<IMonitorVideoWallAssignment>
    {
		#region Protected

		protected MonitorVideoWallAssignment(SerializationInfo info, StreamingContext context)
			: base(info, context, VersionCheck.Strict)
		{
			// The keys read here must match the ones GetObjectData writes.
			this.Number = info.TryGetValue<int>(ENTRY_NUMBER);
			this.Location = info.TryGetValue<Point>(ENTRY_LOCATION);
		}

		protected override string GetVersionEntry() => ENTRY_VERSION;

		#endregion

		#region Serialization

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The base data, including the version entry, is written before this class's own two
			// entries.
			base.GetObjectData(info, context);
			info.AddValue(ENTRY_NUMBER, this.Number);
			info.AddValue(ENTRY_LOCATION, this.Location);
		}

		#endregion

		#region ctor

		public MonitorVideoWallAssignment(int number, Point location)
        {
            this.Number = number;
            this.Location = location;
        }

        #endregion

        #region Implementation of IMonitorVideoWallAssignment

        public Point Location { get; set; }

        public int Number { get; }

        #endregion

        #region Dirty

        /// <summary>
        /// An object that does not implement the interface becomes null through the as cast, so the
        /// comparison returns false.
        /// </summary>
        public override bool Equals(object other) => this.Equals(other as IMonitorVideoWallAssignment);

        public bool Equals(IMonitorVideoWallAssignment other) => other != null && other.Number == this.Number && other.Location == this.Location;

        /// <summary>
        /// Hashing only Number stays consistent with Equals, since equal assignments share a
        /// number. Assignments on the same monitor at different points collide but still compare
        /// unequal.
        /// </summary>
        public override int GetHashCode() => HashCodeUtility.GetHashForObjects(this.Number);

        #endregion

        private const string ENTRY_VERSION = "version";
        private const string ENTRY_NUMBER = "number";
        private const string ENTRY_LOCATION = "location";
    }
}
