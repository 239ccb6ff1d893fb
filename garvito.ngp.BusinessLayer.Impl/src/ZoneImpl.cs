using System;
using System.Collections.Generic;
using System.Linq;
using CommonNotification;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using garvito.ru.ORM;

namespace garvito.ngp.BusinessLayer.Impl
{
    /// <summary>A camera's guarded zone on the server (garvito.ru.NVRBL.Zone); alerts are reviewed as the domain's current user.</summary>
    internal partial class ZoneImpl : IZone
    {
        private readonly garvito.ru.NVRBL.Zone _zone;
        private readonly DomainImpl _domain;

        public ZoneImpl(ICamera camera, DomainImpl domain, garvito.ru.NVRBL.Zone zone)
        {
            Camera = camera;
            _domain = domain;
            _zone = zone;
        }

        public ICamera Camera { get; private set; }

        public event EventHandler ArmedStateChanged { add { } remove { } }

        public event EventHandler<AlertEventArgs> AlertStateChanged;

        public bool Armed
        {
            get { return _zone.Armed; }
            set { throw new NotSupportedException(); }
        }

        public IEnumerable<IAlert> ActiveAlerts
        {
            get { return _zone.GetActiveAlerts().Select(a => (IAlert)new AlertImpl(a)).ToList(); }
        }

        public IAlert RaiseAlert()
        {
            AlertFull alert;
            return _zone.RaiseUserAlert(_domain.CurrentUser, out alert) ? new AlertImpl(alert) : null;
        }

        public void BeginAlertReview(Guid alertId)
        {
            AlertFull alert;
            _zone.BeginAlertReview(DTConverter.Undescribe(alertId), _domain.CurrentUser, out alert);
        }

        public void CompleteAlertReview(Guid alertId, garvito.ngp.BusinessLayer.AlertSeverity severity)
        {
            AlertFull alert;
            _zone.ReviewAlert(DTConverter.Undescribe(alertId), _domain.CurrentUser, (garvito.ru.ORM.AlertSeverity)severity,
                new JsonEvent(DTConverter.Undescribe(Guid.Empty), JsonEventType.JE_Comment, DTConverter.Undescribe(DateTime.UtcNow), "", "", new byte[0]), out alert);
        }

        /// <summary>An alert of the zone was raised or changed on the server.</summary>
        internal void OnAlert(AlertFull alert)
        {
            EventHandler<AlertEventArgs> handler = AlertStateChanged;
            if (handler != null)
                handler(this, new AlertEventArgs(new AlertImpl(alert)));
        }
    }

    /// <summary>
    /// An alert as the server sends it: Alert (its id, raising time and initiator), State (its review state and
    /// severity by their IDL names, the reviewer, the time of the change), and the Macro or Detector that raised it.
    /// </summary>
    internal class AlertImpl : IAlert
    {
        public AlertImpl(AlertFull alert)
        {
            Id = DTConverter.Describe(alert.Alert.Id);
            RaisedAt = DTConverter.Describe(alert.Alert.Timestamp);
            Initiator = alert.Alert.ObjectId;
            InitiatorType = !string.IsNullOrEmpty(alert.Detector.ObjectId) ? "Detector" : !string.IsNullOrEmpty(alert.Macro.ObjectId) ? "Macro" : "User";
            string[] state = (alert.State.AnyValues ?? "").Split(' ');
            switch (state[0])
            {
                case "ZAS_WantProcessing":
                    State = AlertState.UnderReview;
                    break;
                case "ZAS_Closed":
                    State = AlertState.Complete;
                    ClassifiedAt = DTConverter.Describe(alert.State.Timestamp);
                    break;
                default:
                    State = AlertState.New;
                    break;
            }
            garvito.ru.ORM.AlertSeverity severity;
            if (state.Length > 1 && Enum.TryParse(state[1], out severity))
                Severity = (garvito.ngp.BusinessLayer.AlertSeverity)severity;
            Reviewer = alert.State.ObjectId;
            DetectorEvent = new DetectorEventArgs(DTConverter.Describe(alert.Detector.Id), DetectorAlertState.Happened,
                DTConverter.Describe(alert.Detector.Timestamp), null);
        }

        public Guid Id { get; private set; }
        public DateTime RaisedAt { get; private set; }
        public string InitiatorType { get; private set; }
        public string Initiator { get; private set; }
        public AlertState State { get; private set; }
        public DetectorEventArgs DetectorEvent { get; private set; }
        public string Reviewer { get; private set; }
        public garvito.ngp.BusinessLayer.AlertSeverity Severity { get; private set; }
        public DateTime ClassifiedAt { get; private set; }
    }
}
