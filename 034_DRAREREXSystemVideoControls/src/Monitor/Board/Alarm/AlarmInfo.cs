/*
 * Wraps an alert together with its camera adapter and the detector time, which is read once at
 * construction. It supplies a display device name and defines ordering and equality for alarm
 * entries. Ordering goes by priority, then raised time, then alert id. Equality and the hash use
 * only the alert id and raised time, so the two agree with each other.
 */
using static Norvivio.Bl.Events.AlertState.Types;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board.Alarm;
using System;

namespace DRAREREX.System.Video.Controls.Monitor.Board.Alarm
{
    public class AlarmInfo : IAlarmInfo
    {
        private readonly bool _showDeviceId;

        public AlarmInfo(IAlert alert, ICameraAdapter cameraAdapter, bool showDeviceId)
        {
            Alert = alert;
            // Read only once, so later changes to the alert's detector time do not move RaisedAt,
            // which feeds ordering, equality and hashing.
            RaisedAt = alert.GetDetectorTime();

            CameraAdapter = cameraAdapter;
            _showDeviceId = showDeviceId;
        }

        public IAlert Alert { get; private set; }
        public DateTime RaisedAt { get; private set; }
        public ICameraAdapter CameraAdapter { get; private set; }

        public string DeviceName => _showDeviceId
            ? CameraAdapter.DisplayIdWithName
            : CameraAdapter.DisplayName;

        // IComparable<IAlarmInfo> implementation:
		// Comparing by them:
		// 		1. Alarm priority
		//		2. Raised timestamp
		//		3. Alert Id
        public int CompareTo(IAlarmInfo other)
        {
            // A null other counts as smaller, so in an ascending sort it comes before every real
            // entry.
            if (other == null)
                return 1;

            int result = Alert.Priority.CompareTo(other.Alert.Priority);
            if (result != 0)
                return result;

            result = RaisedAt.CompareTo(other.RaisedAt);
            if (result != 0)
                return result;

            return Alert.Id.CompareTo(other.Alert.Id);
        }

        // IEquatable<IAlarmInfo> implementation:
        public bool Equals(IAlarmInfo other)
        {
            if (other == null)
                return false;

            return other.Alert.Id == Alert.Id && other.RaisedAt == RaisedAt;
        }

        // Object redefinition:
        public override bool Equals(object obj)
        {
            var other = obj as IAlarmInfo;
            if (other == null)
                return false;

            return Equals(other);
        }

        /// <summary>
        /// Hashes the same two fields that Equals compares, so instances that are equal share a
        /// hash.
        /// </summary>
        public override int GetHashCode() =>
            HashCodeUtility.GetHashForObjects(Alert.Id, RaisedAt);
    }
}
