using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;

// The contracts of the older business-layer root (garvito.ngp.BusinessLayer.Impl.Root) that the test console (173),
// the first commit's tests (155) and NVMP (126) walk. Types whose names the newer contracts use in other namespaces
// (IAlert, AlertState, DetectorEventArgs, TimeRange) stand in the root's own namespace, so that files that
// import garvito.ngp.BusinessLayer beside the newer contracts keep finding the newer ones.

namespace garvito.ngp.BusinessLayer
{
    /// <summary>A host as the domain lists it: free hosts belong to no domain and may join this one.</summary>
    public interface IHostStatus
    {
        string Host { get; }

        bool IsFree { get; }
    }

    /// <summary>The business layer of one domain (garvito.ngp.BusinessLayer.Impl.Root): disposing it ends the connection.</summary>
    public interface IRoot : IDisposable
    {
        IDomain Domain { get; }
    }

    /// <summary>
    /// Time-compressed playback of a camera (ICamera.CreateTimeCompressor): its video and VMDA ports of the monitor,
    /// drawn into a texture of the given size; it starts paused.
    /// </summary>
    public interface ITimeCompressorController : IDisposable
    {
        int VideoPort { get; }

        int VmdaPort { get; }

        void SetRenderingParams(int width, int height, int texture);

        void Resume();

        void Pause();

        void AdvanceFrame();
    }

    /// <summary>A VMDA (object metadata) database of a host.</summary>
    public interface IVmdaDatabase : DRAREREX.BusinessLayer.Contracts.Domain.INamedComponent, Drarerex.Ngp.BusinessLayer.Configuration.IConfigurable
    {
    }
}

namespace garvito.ngp.BusinessLayer.Impl
{
    /// <summary>Review state of an alert: raised, taken for review by a user, classified.</summary>
    public enum AlertState
    {
        New,
        UnderReview,
        Complete
    }

    /// <summary>An alert raised in a camera's zone, with its review.</summary>
    public interface IAlert
    {
        Guid Id { get; }

        DateTime RaisedAt { get; }

        /// <summary>Who raised it: a user, a macro, a detector's reaction, ...</summary>
        string InitiatorType { get; }

        string Initiator { get; }

        AlertState State { get; }

        /// <summary>The detector event the alert was raised on.</summary>
        DetectorEventArgs DetectorEvent { get; }

        /// <summary>The user who reviews or reviewed it.</summary>
        string Reviewer { get; }

        AlertSeverity Severity { get; }

        DateTime ClassifiedAt { get; }
    }

    public class AlertEventArgs : EventArgs
    {
        public AlertEventArgs(IAlert alert)
        {
            Alert = alert;
        }

        public IAlert Alert { get; private set; }
    }

    /// <summary>An event of a camera's detector with the rectangles it marks.</summary>
    public class DetectorEventArgs : EventArgs
    {
        public DetectorEventArgs(Guid eventId, DetectorAlertState state, DateTime timestamp, IEnumerable<DetectorEventDetails.Detail> details)
        {
            EventID = eventId;
            State = state;
            Timestamp = timestamp;
            Details = details;
        }

        public Guid EventID { get; private set; }

        public DetectorAlertState State { get; private set; }

        public DateTime Timestamp { get; private set; }

        /// <summary>Null when the event carries no details.</summary>
        public IEnumerable<DetectorEventDetails.Detail> Details { get; private set; }
    }

    public static class DetectorEventDetails
    {
        public abstract class Detail
        {
        }

        /// <summary>A rectangle of the frame, in parts of its width and height.</summary>
        public class Rectangle : Detail
        {
            public Rectangle(int index, double left, double top, double right, double bottom)
            {
                Index = index;
                Left = left;
                Top = top;
                Right = right;
                Bottom = bottom;
            }

            public int Index { get; private set; }
            public double Left { get; private set; }
            public double Top { get; private set; }
            public double Right { get; private set; }
            public double Bottom { get; private set; }
        }
    }

    public class TimeRange
    {
        public TimeRange(DateTime from, DateTime to)
        {
            From = from;
            To = to;
        }

        public DateTime From { get; private set; }

        public DateTime To { get; private set; }
    }
}
