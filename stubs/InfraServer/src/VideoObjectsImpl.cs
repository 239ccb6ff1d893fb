// Stand-in for the video objects of a host that the business layer's root walks: each camera's guarded zone
// (garvito.ru.NVRBL.Zone) with its alerts raised and reviewed in memory, the host's VMDA databases (garvito.ru.vmda.Database,
// named only: no metadata is kept) and an event supplier of the cameras' detector events (garvito.ru.MMSS.DetectorEvent)
// and alert changes (garvito.ru.ORM.AlertFull). Seeded from the configuration folder: Cameras.txt (a camera name a
// line) and VmdaDatabases.txt (a database name a line). Bound under hosts/<node>/Cameras/<camera>/Zone,
// hosts/<node>/Cameras/EventSupplier (a context and an object side by side) and hosts/<node>/VmdaDatabases/<name>.
// Every VIDEO_EVENT_PERIOD_MS milliseconds (default 5000) the next camera's detector fires: a detector event, and an
// alert raised on its zone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using CommonNotification;
using garvito.ru.MMSS;
using garvito.ru.MMSS.DetectorEventDetails;
using garvito.ru.NVRBL;
using garvito.ru.ORM;
using omg.org.CORBA;
using AlertSeverity = garvito.ru.ORM.AlertSeverity;
using ZoneAlertState = garvito.ru.ORM.ZoneAlertState;
using Rectangle = garvito.ru.MMSS.DetectorEventDetails.Rectangle;

namespace InfraServer {

    public static class VideoObjects {
        private static Timer s_timer;

        /// <summary>Binds the objects seeded from folder (nothing when it has no Cameras.txt nor VmdaDatabases.txt).</summary>
        public static void Start(string folder, string node, Action<string, MarshalByRefObject> bind) {
            string prefix = "hosts/" + node + "/";
            foreach (string name in ReadNames(Path.Combine(folder, "VmdaDatabases.txt"))) {
                bind(prefix + "VmdaDatabases/" + name, new VmdaDatabaseImpl());
            }
            string[] cameras = ReadNames(Path.Combine(folder, "Cameras.txt"));
            if (cameras.Length == 0) {
                return;
            }
            DynamicSupplier events = new DynamicSupplier();
            bind(prefix + "Cameras/EventSupplier", events);
            ZoneImpl[] zones = cameras.Select(camera => new ZoneImpl(camera, events)).ToArray();
            foreach (ZoneImpl zone in zones) {
                bind(prefix + "Cameras/" + zone.Camera + "/Zone", zone);
            }
            int period;
            if (!int.TryParse(Environment.GetEnvironmentVariable("VIDEO_EVENT_PERIOD_MS"), out period)) {
                period = 5000;
            }
            int next = 0;
            s_timer = new Timer(state => zones[next++ % zones.Length].Fire(), null, period, period);
        }

        private static string[] ReadNames(string file) {
            return File.Exists(file) ? File.ReadAllLines(file).Select(line => line.Trim()).Where(line => line.Length > 0).ToArray() : new string[0];
        }
    }

    /// <summary>One alert of a zone and its review.</summary>
    internal class AlertRecord {
        public Guid Id = Guid.NewGuid();
        public DateTime RaisedAt = DateTime.UtcNow;
        public ZoneAlertState State = ZoneAlertState.ZAS_WantReaction;
        public DateTime StateAt = DateTime.UtcNow;
        public string Reviewer = "";
        public AlertSeverity Severity = AlertSeverity.ASVR_Unclassified;
        public DetectorEvent Detector;

        /// <summary>
        /// The alert as the server sends it: Alert (ObjectId the initiating detector's source), State (ObjectId the
        /// reviewer, AnyValues "state severity" by their IDL names) and Detector (ObjectId the camera).
        /// </summary>
        public AlertFull ToFull(string camera) {
            byte[] none = new byte[0];
            JsonEvent empty = new JsonEvent(DTConverter.Undescribe(Guid.Empty), JsonEventType.JE_Comment, DTConverter.Undescribe(RaisedAt), "", "", none);
            return new AlertFull(State == ZoneAlertState.ZAS_WantReaction,
                new JsonEvent(DTConverter.Undescribe(Id), JsonEventType.JE_Alert, DTConverter.Undescribe(RaisedAt), Detector.SourceId, "", none),
                new JsonEvent(DTConverter.Undescribe(Id), JsonEventType.JE_AlertState, DTConverter.Undescribe(StateAt), Reviewer, State + " " + Severity, none),
                empty, empty,
                new JsonEvent(Detector.Id, JsonEventType.JE_Detector, Detector.TimeStamp, camera, "", none));
        }
    }

    public class ZoneImpl : MarshalByRefObject, Zone {
        private readonly DynamicSupplier _events;
        private readonly List<AlertRecord> _alerts = new List<AlertRecord>();
        private bool _armed;

        public ZoneImpl(string camera, DynamicSupplier events) {
            Camera = camera;
            _events = events;
        }

        public string Camera { get; private set; }

        public override object InitializeLifetimeService() {
            return null;
        }

        /// <summary>The camera's detector fires: its event goes out, and an alert is raised on it.</summary>
        internal void Fire() {
            DetectorEvent e = new DetectorEvent(DTConverter.Undescribe(Guid.NewGuid()), Camera + "/detector", Camera, 1,
                "DET_Motion", EAlertState.API_TRIGGER_ACTIVE, new[] { new Rectangle(0, 0.25, 0.25, 0.5, 0.75) }, DTConverter.Undescribe(DateTime.UtcNow));
            AlertRecord alert = new AlertRecord { Detector = e };
            lock (_alerts) {
                _alerts.Add(alert);
            }
            _events.SendEvents(e, alert.ToFull(Camera));
        }

        private bool Change(garvito.ru.Notification.Guid alertId, ZoneAlertState from, ZoneAlertState to, string user, AlertSeverity severity, out AlertFull full) {
            Guid id = DTConverter.Describe(alertId);
            AlertRecord alert;
            lock (_alerts) {
                alert = _alerts.FirstOrDefault(a => a.Id == id && a.State == from);
                if (alert != null) {
                    alert.State = to;
                    alert.StateAt = DateTime.UtcNow;
                    alert.Reviewer = user;
                    alert.Severity = severity;
                }
            }
            full = alert == null ? default(AlertFull) : alert.ToFull(Camera);
            if (alert != null) {
                _events.SendEvents(full);
            }
            return alert != null;
        }

        public bool Armed { get { return _armed; } }

        public void ChangeArmState(EZoneState armState, RemoteInitiator initiator) {
            _armed = armState != EZoneState.Disarmed;
        }

        public AlertFull[] GetActiveAlerts() {
            lock (_alerts) {
                return _alerts.Where(a => a.State != ZoneAlertState.ZAS_Closed).Select(a => a.ToFull(Camera)).ToArray();
            }
        }

        public bool BeginAlertReview(garvito.ru.Notification.Guid alertId, string user, out AlertFull alert) {
            return Change(alertId, ZoneAlertState.ZAS_WantReaction, ZoneAlertState.ZAS_WantProcessing, user, AlertSeverity.ASVR_Unclassified, out alert);
        }

        public bool ReviewAlert(garvito.ru.Notification.Guid aid, string user, AlertSeverity severity, JsonEvent comment, out AlertFull alert) {
            return Change(aid, ZoneAlertState.ZAS_WantProcessing, ZoneAlertState.ZAS_Closed, user, severity, out alert);
        }

        private static Exception NotServed() {
            return new BAD_OPERATION(0, CompletionStatus.Completed_No);
        }

        public bool RaiseUserAlert(string user, out AlertFull alert) { throw NotServed(); }
        public bool RaiseUserAlertEx(RaiseUserAlertData data, out AlertFull alert) { throw NotServed(); }
        public void RaiseSystemAlert(RaiseAlertData data) { throw NotServed(); }
        public void CloseSystemAlert(CloseAlertData data) { throw NotServed(); }
        public bool ContinueAlertRewiew(garvito.ru.Notification.Guid alertId, string user) { throw NotServed(); }
        public bool CancelAlertReview(garvito.ru.Notification.Guid alertId, string user, out AlertFull alert) { throw NotServed(); }
        public bool EscalateAlert(garvito.ru.Notification.Guid aid, string user, string[] userRoles, int priority, string comment, out AlertFull alert) { throw NotServed(); }
        public void PingAlert(string archive, string client) { }
    }

    /// <summary>A VMDA database that holds no metadata: it is listed by name, and nothing is served.</summary>
    public class VmdaDatabaseImpl : MarshalByRefObject, garvito.ru.vmda.Database {
        public override object InitializeLifetimeService() {
            return null;
        }

        private static Exception NotServed() {
            return new BAD_OPERATION(0, CompletionStatus.Completed_No);
        }

        public garvito.ru.vmda.Schema.SchemaDef AcquireSchema(string sSchemaID) { throw NotServed(); }
        public void EnumerateSchemes(string sLanguage, out string[] aSchemaIDs, out string[] aSchemaNames) { throw NotServed(); }
        public void GetTimeBoundaries(string sCameraID, string sSchemaID, out string dtPosixStartTime, out string dtPosixEndTime) { throw NotServed(); }
        public garvito.ru.vmda.QueryResultsIterator ExecuteQuery(string sCameraID, string sSchemaID, string dtPosixStartTime, string dtPosixEndTime, string sQuery, string sLanguage) { throw NotServed(); }
        public bool Cleanup(string sCameraID, string sSchemaID) { throw NotServed(); }
        public garvito.ru.vmda.Queries.QueryConstructor GetQueryConstructor() { throw NotServed(); }
        public Endpoint GetSourceReaderEndpoint(string ptBeginTime, string sCameraID) { throw NotServed(); }
        public void CreateReplication(string NodeName, string sourceCamName, string storagePath, string dtPosixStartTime) { throw NotServed(); }
        public void GetReplications(out garvito.ru.vmda.ReplicationSource[] replSources) { throw NotServed(); }
        public void RemoveAllReplications() { throw NotServed(); }
        public void RemoveReplication(string StoragePath, string NodeName, string sourceCamName) { throw NotServed(); }
    }
}
