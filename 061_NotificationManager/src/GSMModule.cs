/*
 * Drives a GSM modem over a serial port with AT commands: it sends queued SMS and turns received
 * SMS into events. Notify builds per-recipient PDU fragments and queues them. A one-shot timer
 * then runs DoCheckPort under the port lock. DoCheckPort reopens a closed port, or else sends one
 * queued message and polls the modem's unread inbox. Received messages are published as SMS events
 * to the optional sink connection and to the supplier registered in the container. Info exposes
 * modem identity read at connect time, and State queries live network status under the same port
 * lock.
 */
namespace NotificationManager {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.IO.Ports;
    using System.Threading;
    using System.Text;
    using garvito.ngp.Application;
    using garvito.ngp.Common;
    using garvito.ru.Notification;
    using garvito.ru.NotificationService;
    using CommonNotification;
    using DateTime = System.DateTime;

    public class GSMModule: BaseNotifier<SMS>, garvito.ru.NotificationService.GSMModule
    {
        /// <summary>
        /// A failed tick waits RECONNECT_TIMEOUT before the next attempt, and a good one waits
        /// CHECK_INCOMING_TIMEOUT. READ_TIMEOUT bounds each ReadLine, so a silent modem surfaces as
        /// an exception from the read.
        /// </summary>
        private const int RECONNECT_TIMEOUT = 10000; // ms
        private const int CHECK_INCOMING_TIMEOUT = 2000; // ms
        private const int READ_TIMEOUT = 5000; // ms
        private const int WRITE_TIMEOUT = 5000; // ms
        /// <summary>
        /// Each queue has its own cap; Notify and SendNextSMSMessage decide what happens when one
        /// is full.
        /// </summary>
        private const int SMS_QUEUE_MAX_SIZE = 1000; // messages
        private const string timeFormat = "yyyy'/'M'/'d','h':'m':'s";

        /// <summary>
        /// Holds one recipient's message as hex PDU strings. It is a struct, but fragments is a
        /// list held by reference, so fragments removed through a copy stay removed. firstNotSent
        /// counts sent fragments for logging and travels with whichever copy is requeued.
        /// </summary>
        struct SMSMessage
        {
            public string address;
            public List<string> fragments;
            public DateTime expiration;
            public int firstNotSent;

            public SMSMessage(string address, string message, DateTime expiration) {
                this.address = address;
                fragments = new List<string>(GsmTools.MakePDUMessages(address, message));
                this.expiration = expiration;
                firstNotSent = 0;
            }
        }

        private string id;
        /// <summary>
        /// _portLock orders the timer-driven, State and Dispose exchanges on the serial port.
        /// _listLock guards both queues, which SendNextSMSMessage may swap.
        /// </summary>
        private object _portLock = new object();
        private SerialPort port;
        private Timer timer;
        private List<SMSMessage> _smsList = new List<SMSMessage>();
        /// <summary>
        /// This is the overflow and retry queue. It takes new batches when _smsList is full and
        /// messages whose send failed, and it is served only after _smsList empties.
        /// </summary>
        private List<SMSMessage> _smsDelayedList = new List<SMSMessage>();
        private object _listLock = new object();
        /// <summary>
        /// When false, CheckIncoming deletes each message from the modem after reading it.
        /// </summary>
        private bool storeSMS;
        private string _to;
        private SinkConnection connection;
        private DynamicSupplier supplier;
        private string[] initStrings;
        /// <summary>
        /// Placeholder identity until ConnectPort overwrites fields from the modem's answers;
        /// guarded by info_lock.
        /// </summary>
        private GSMModuleInfo info = new GSMModuleInfo("None", new string[0], "None", "None", "None");
        private object info_lock = new object();

        public GSMModule(IContainerNamed theAppContainer, string objectId, GSMModuleConfig configuration) : base(theAppContainer) {
            id = objectId;
            _to = configuration.To;
            port = configuration.Serial.CreatePort();
            port.WriteTimeout = WRITE_TIMEOUT;
            port.ReadTimeout = READ_TIMEOUT;
            storeSMS = configuration.StoreSMS;
            initStrings = configuration.InitStrings != null ? configuration.InitStrings : new string[0];
            // An empty OutputChannel leaves connection null, and received SMS then go only to the
            // supplier.
            if (configuration.OutputChannel != "") {
                connection = new SinkConnection(theAppContainer, configuration.OutputChannel);
            }
            supplier = new DynamicSupplier();
            // A failed first connection is only logged. The port is closed so that the first timer
            // tick takes the reconnect path.
            try {
                ConnectPort();
            }
            catch (Exception) {
                Utils.Log("Can't open port {0} to initialize GSM Module {1}", port.PortName, this.id);
                if (port.IsOpen) {
                    port.Close();
                }
            }
            // The timer is one-shot, with period Infinite, and each DoCheckPort run reschedules
            // it, so ticks never overlap. The first tick comes after CHECK_INCOMING_TIMEOUT.
            timer = new Timer((x) => DoCheckPort());
            timer.Change(CHECK_INCOMING_TIMEOUT, Timeout.Infinite);
            theAppContainer.Add("GSMModem", this);
            theAppContainer.Add("EventSupplier", supplier);
        }

        override public void Dispose() {
            // Taking _portLock lets a tick that is already running finish first. Nulling timer
            // makes any later queued callback return at once in DoCheckPort.
            lock (_portLock) {
                timer.Dispose();
                timer = null;
                if (port.IsOpen) {
                    try {
                        port.Close();
                        Utils.Log("Port {0} closed", port.PortName);
                    }
                    catch (Exception ex) {
                        Utils.Log(ex);
                    }
                }
                try {
                    port.Dispose();
                    Utils.Log("Port {0} disposed", port.PortName);
                }
                catch (Exception ex) {
                    Utils.Log(ex);
                }
            }
            if (this.connection != null) {
                connection.Dispose();
                connection = null;
            }
            base.Dispose();
        }

        protected internal override void Notify(SMS theMessage) {
            try {
                // A message expires one day after its SendTime. One that is already stale is
                // logged and dropped before any PDU is built.
                DateTime expiration = Utils.ParsePosixTime(theMessage.SendTime.value).AddDays(1);
                if (expiration < DateTime.UtcNow) {
                    Utils.Log("SMS to {0} expired", theMessage.Recipient);
                    return;
                }
                List<SMSMessage> listToAdd = new List<SMSMessage>();
                List<string> recipients = new List<string>();
                // Configured _to addresses come first, then each non-empty message recipient not
                // already listed. For example, _to "A;B" and Recipient "B,C," give A, B, C.
                if (!String.IsNullOrEmpty(_to)) {
                    recipients.AddRange(_to.Split(';', ','));
                }
                foreach (var recip in theMessage.Recipient.Split(';', ',')) {
                    if (!recipients.Contains(recip) && !String.IsNullOrEmpty(recip)) {
                        recipients.Add(recip);
                    }
                }
                foreach (var recip in recipients) {
                    listToAdd.Add(new SMSMessage(recip, theMessage.Message, expiration));
                }
                // If _smsList has room, the whole batch goes there, even past the cap. Otherwise
                // it goes to the delayed list, which is trimmed from the front to keep the newest
                // SMS_QUEUE_MAX_SIZE entries: with 995 delayed and 10 added, the 5 oldest are
                // removed.
                lock (_listLock) {
                    if (_smsList.Count < SMS_QUEUE_MAX_SIZE) {
                        _smsList.AddRange(listToAdd);
                        return;
                    }
                    _smsDelayedList.AddRange(listToAdd);
                    if (_smsDelayedList.Count > SMS_QUEUE_MAX_SIZE) {
                        _smsDelayedList.RemoveRange(0, _smsDelayedList.Count - SMS_QUEUE_MAX_SIZE);
                    }
                }
            }
            catch (Exception ex) {
                // Any exception from parsing, encoding or queueing is logged, and the notification
                // is dropped.
                Utils.Log(ex);
            }
        }

        /// <summary>
        /// Sends at most one queued message per tick. It takes from _smsList and, once that is
        /// empty, swaps in the delayed list so that overflow and retries get served.
        /// </summary>
        private void SendNextSMSMessage() {
            if (_smsList.Count == 0 && _smsDelayedList.Count == 0) {
                return;
            }
            SMSMessage sms;
            lock (_listLock) {
                if (_smsList.Count == 0 && _smsDelayedList.Count != 0) {
                    var list = _smsList;
                    _smsList = _smsDelayedList;
                    _smsDelayedList = list;
                }
                if (_smsList.Count == 0) {
                    return;
                }
                sms = _smsList[0];
                _smsList.RemoveAt(0);
            }
            // Expiry is checked again here because a message can wait in the queues past its day.
            if (sms.expiration < DateTime.UtcNow) {
                Utils.Log("SMS to {0} expired", sms.address);
                return;
            }
            try {
                // The hex fragments need PDU mode; ConnectPort and CheckIncoming switch the modem
                // back to text mode.
                port.Write("AT+CMGF=0\r\n");
                CheckOK();
                while(sms.fragments.Count > 0) {
                    var pdu = sms.fragments[0];
                    // The length is the PDU's octet count at two hex characters each, so a
                    // 46-character PDU gives AT+CMGS=23. The prepended 00 octet is not counted.
                    port.Write(String.Format("AT+CMGS={0}\r\n", pdu.Length / 2));
                    // The modem prompts with > before it accepts the PDU, and Ctrl-Z (\x1A) ends
                    // the input.
                    port.ReadTo(">");
                    port.Write("00" + pdu + "\x1A\r\n");
                    Thread.Sleep(100);
                    CheckOK();
                    Utils.Log("SMS sent to {0}, fragment #{1}", sms.address, sms.firstNotSent);
                    // The fragment is removed only after CheckOK succeeds, so a failed fragment
                    // stays first in the list for the retry.
                    sms.fragments.RemoveAt(0);
                    ++sms.firstNotSent;
                }
                Utils.Log("All fragments processed");
            }
            catch (Exception ex) {
                Utils.Log("SMS wasn't sent to {0}, fragment #{1}, exception message, {2}"
                    , sms.address, sms.firstNotSent, ex.Message);
                // The local copy is requeued with its remaining fragments and current
                // firstNotSent, so a retry resumes at the failed fragment. If the delayed list is
                // full, the message is dropped.
                lock (_listLock) {
                    if (_smsDelayedList.Count < SMS_QUEUE_MAX_SIZE) {
                        _smsDelayedList.Add(sms);
                    }
                }
            }
        }

        /// <summary>
        /// Collects response lines up to a final OK, ERROR or +CMS ERROR line, which is not
        /// included, and returns true only for OK. ReadLine splits on \n, hence the \r trim. If the
        /// modem never sends a final line, the loop ends with the read-timeout exception.
        /// </summary>
        private bool ReadToResult(out string[] lines, bool skipEmpty) {
            var list = new List<string>();
            while (true) {
                var line = port.ReadLine().TrimEnd('\r');
                if (line == "OK" || line == "ERROR" || line.StartsWith("+CMS ERROR:")) {
                    lines = list.ToArray();
                    return line == "OK";
                }
                if (line.Length > 0 || !skipEmpty) {
                    list.Add(line);
                }
            }
        }

        /// <summary>
        /// Single-line form: it gives the first response line, or an empty string when the result
        /// is not OK or there were no lines, so callers test only Length.
        /// </summary>
        private bool ReadToResult(out string line, bool skipEmpty) {
            string[] lines;
            bool result = ReadToResult(out lines, skipEmpty);
            line = result && lines.Length > 0 ? lines[0] : "";
            return result;
        }

        /// <summary>
        /// Opens the port and runs the handshake. Any failed CheckOK throws, and the constructor or
        /// DoCheckPort catches it. The handshake ends in text mode, after the configured init
        /// strings.
        /// </summary>
        private void ConnectPort() {
            port.Open();
            Utils.Log("Port {0} opened by GSM Module {1}", port.PortName, this.id);
            // Discards bytes left in the buffer so they aren't read as replies.
            port.ReadExisting();
            // The first AT's outcome is ignored, including a timeout; only the second AT must
            // answer OK.
            try {
                port.Write("AT\r\n");
                IsOK();
            }
            catch {}
            port.Write("AT\r\n");
            CheckOK();
            // With echo off, replies no longer repeat the command line, which the single-line
            // ReadToResult would otherwise return as the answer.
            port.Write("ATE0\r\n");
            CheckOK();
            port.WriteTimeout = 200;
            port.Write("AT+CGMI\r\n");
            // The identity queries ignore the result flag: on ERROR the line is empty and the
            // field keeps its value. Each query drops its optional seven-character prefix, so
            // "+CGMI: X" becomes X.
            lock (info_lock) {
                string l;
                ReadToResult(out l, true);
                if (l.Length > 0) {
                    if (l.StartsWith("+CGMI: ")) {
                        l = l.Substring(7);
                    }
                    info.Manufacturer = l;
                }
                port.Write("AT+CGMM\r\n");
                ReadToResult(out l, true);
                if (l.Length > 0) {
                    if (l.StartsWith("+CGMM: ")) {
                        l = l.Substring(7);
                    }
                    // The model answer may be a comma list, and each part is unquoted separately.
                    info.Model = l.Split(',');
                    for (int i = 0; i < info.Model.Length; ++i) {
                        info.Model[i] = RemoveQuotes(info.Model[i]);
                    }
                }
                port.Write("AT+CGSN\r\n");
                ReadToResult(out l, true);
                if (l.Length > 0) {
                    if (l.StartsWith("+CGSN: ")) {
                        l = l.Substring(7);
                    }
                    // An IMEI label left after the prefix is cut as well, so IMEI123 becomes 123.
                    if (l.StartsWith("IMEI")) {
                        l = l.Substring(4);
                    }
                    info.IMEI = l;
                }
                port.Write("AT+CGMR\r\n");
                ReadToResult(out l, true);
                if (l.Length > 0) {
                    if (l.StartsWith("+CGMR: ")) {
                        l = l.Substring(7);
                    }
                    info.SoftwareVersion = RemoveQuotes(l);
                }
                port.Write("AT+CNUM\r\n");
                ReadToResult(out l, true);
                if (l.Length > 0) {
                    if (l.StartsWith("+CNUM: ")) {
                        l = l.Substring(7);
                    }
                    info.MSISDN = RemoveQuotes(l);
                }
            }
            // Each configured init string must answer OK, or connecting fails.
            foreach (var initString in initStrings) {
                port.Write(initString + "\r\n");
                CheckOK();
            }
            port.Write("AT+CMGF=1\r\n");
            CheckOK();
        }

        /// <summary>
        /// Throws on ERROR or +CMS ERROR, turning a failed command into an exception for the
        /// caller's handler.
        /// </summary>
        private void CheckOK() {
            if (!IsOK()) {
                throw new ApplicationException("AT Command error");
            }
        }

        /// <summary>
        /// Skips lines until a final result and logs a non-OK one. Like ReadToResult, it throws
        /// when a read times out.
        /// </summary>
        private bool IsOK() {
            string line;
            do {
                line = port.ReadLine().Trim('\r');
            }
            while (line != "OK" && line != "ERROR" && !line.StartsWith("+CMS ERROR:"));
            if (line != "OK") {
                Utils.Log(line);
            }
            return line == "OK";
        }

        /// <summary>
        /// Trims spaces, then drops at most one leading and one trailing quote. ' "abc"' gives abc,
        /// and a lone '"' gives an empty string.
        /// </summary>
        private string RemoveQuotes(string arg) {
            arg = arg.Trim(' ');
            if (arg.StartsWith("\"")) {
                arg = arg.Substring(1);
            }
            if (arg.EndsWith("\"")) {
                arg = arg.Substring(0, arg.Length - 1);
            }
            return arg;
        }

        /// <summary>
        /// Timer callback. A null timer means Dispose has run. An open port gets one send and one
        /// inbox poll, and any exception escaping them closes the port and waits RECONNECT_TIMEOUT.
        /// A closed port is reopened, with another attempt after RECONNECT_TIMEOUT if that fails.
        /// </summary>
        private void DoCheckPort() {
            lock (_portLock) {
                if (timer == null) {
                    return;
                }
                if (port.IsOpen) {
                    try {
                        SendNextSMSMessage();
                        CheckIncoming();
                        timer.Change(CHECK_INCOMING_TIMEOUT, Timeout.Infinite);
                        return;
                    }
                    catch (Exception ex) {
                        Utils.Log(ex);
                        try {
                            Utils.Log("Port {0} being closed by GSM Module {1}..."
                                , port.PortName, id);
                            port.Close();
                            Utils.Log("Port {0} closed by GSM Module {1}"
                                , port.PortName, id);
                        }
                        catch (Exception ex2) {
                            Utils.Log(ex2);
                        }
                        timer.Change(RECONNECT_TIMEOUT, Timeout.Infinite);
                        return;
                    }
                }
                try {
                    ConnectPort();
                    timer.Change(CHECK_INCOMING_TIMEOUT, Timeout.Infinite);
                    return;
                }
                catch {}
                timer.Change(RECONNECT_TIMEOUT, Timeout.Infinite);
            }
        }

        /// <summary>
        /// Lists unread messages, reads each by index, logs it and optionally deletes it. It
        /// publishes one SMS event per message with a known sender.
        /// </summary>
        private void CheckIncoming() {
            port.ReadExisting();
            // Text mode, for the CMGL listing and the CMGR reads below alike.
            port.WriteLine("AT+CMGF=1\r\n");
            // If the switch to text mode fails, the inbox poll is skipped for this tick.
            if (!IsOK()) {
                return;
            }
            port.WriteLine("AT+CMGL=\"REC UNREAD\"\r\n");
            string[] lines;
            ReadToResult(out lines, true);
            List<int> indexes = new List<int>();
            // Only lines whose first comma field parses as an integer count as indexes, so "+CMGL:
            // 3,..." gives 3.
            foreach(var readLine in lines) {
                string line = readLine;
                if (line.StartsWith("+CMGL: ")) {
                    line = line.Substring(7);
                }
                string[] fields = line.Split(',');
                int n = 0;
                if (fields.Length > 0 && int.TryParse(fields[0], out n)) {
                    indexes.Add(n);
                }
            }
            foreach(var messageIndex in indexes) {
                port.WriteLine(String.Format("AT+CMGR={0}\r\n", messageIndex));
                StringBuilder message = new StringBuilder();
                string sender = null;
                // DateTime.Now stays as the time stamp only when no header line arrives. A header
                // whose time fields both fail to parse leaves DateTime.MinValue, set by
                // TryParseTime.
                var timeStamp = DateTime.Now;
                // Empty lines are kept so that blank lines inside the body survive.
                ReadToResult(out lines, false);
                foreach (var readLine in lines) {
                    string line = readLine;
                    if (line.StartsWith("+CMGR: ")) {
                        line = line.Substring(7);
                        // Splits on commas, then rejoins the pieces of a quoted field that
                        // contained commas. A time stamp "yy/MM/dd,hh:mm:ss+zz" arrives as two
                        // pieces and becomes one field again.
                        var fields = line.Split(',');
                        var fields2 = new List<string>();
                        var expectEnd = false;
                        foreach (var p in fields) {
                            if (expectEnd) {
                                fields2[fields2.Count - 1] += "," + p;
                                if (p.EndsWith("\"")) {
                                    expectEnd = false;
                                }
                            }
                            else {
                                fields2.Add(p);
                                if (p.StartsWith("\"") || p.StartsWith(" \"")) {
                                    if (!p.EndsWith("\"")) {
                                        expectEnd = true;
                                    }
                                }
                            }
                        }
                        fields = fields2.ToArray();
                        // fields[1] is the sender. The time stamp is tried at fields[2] and then
                        // at fields[3], for headers with an extra field before it, such as "REC
                        // READ","+100","","yy/MM/dd,hh:mm:ss+zz".
                        sender = RemoveQuotes(fields[1]);
                        if (!TryParseTime(fields[2], out timeStamp)) {
                            TryParseTime(fields[3], out timeStamp);
                        }
                    }
                    else {
                        // Every other line belongs to the body. AppendLine gives each line a
                        // trailing newline, so the text ends with one.
                        message.AppendLine(line);
                    }
                }
                if (message.Length > 0) {
                    Utils.Log(String.Format("SMS from {0} was received: {1}"
                        , sender ?? "unknown", message.ToString()));
                }
                // Deletion follows the read; IsOK logs its result, which is otherwise ignored.
                if (!storeSMS) {
                    port.WriteLine(String.Format("AT+CMGD={0}\r\n", messageIndex));
                    IsOK();
                }
                // A message without a parsed header yields no event. Recipient carries the sender
                // here, and the same array goes to the sink connection, if any, and to the
                // supplier.
                if (sender != null) {
                    SMS data;
                    data.Recipient = sender;
                    data.SendTime = DTConverter.Undescribe(timeStamp);
                    data.Message = message.ToString();
                    object[] events = new object[] { data };
                    if (connection != null) {
                        connection.SendEvents(events);
                    }
                    supplier.SendEvents(events);
                }
            }
        }

        /// <summary>
        /// Parses a modem time stamp into UTC. The offset after + or - is in quarter hours and is
        /// integer-divided into whole hours: +12 gives 3, so 3 hours are subtracted, and -10 gives
        /// -2, so 2 hours are added.
        /// </summary>
        private bool TryParseTime(string p, out DateTime time) {
            p = RemoveQuotes(p);
            var timezonePos = p.IndexOf('+');
            int timezone = 0;
            if (timezonePos >= 0) {
                timezone = int.Parse(p.Substring(timezonePos + 1)) / 4;
            }
            else {
                timezonePos = p.IndexOf('-');
                if (timezonePos >= 0) {
                    timezone = -int.Parse(p.Substring(timezonePos + 1)) / 4;
                }
            }
            if (timezonePos >= 0) {
                p = p.Substring(0, timezonePos);
            }
            // Needs exactly year/month/day,hour:min:sec. A two-digit year is taken as 20xx.
            var fields = p.Split('/', ',', ':');
            time = DateTime.MinValue;
            if (fields.Length != 6) {
                return false;
            }
            try {
                var year = int.Parse(fields[0]);
                if (year < 100) {
                    year += 2000;
                }
                // An out-of-range part, such as month 13, makes the constructor throw. The method
                // then returns false with time at MinValue.
                time = new DateTime(year
                    , int.Parse(fields[1])
                    , int.Parse(fields[2])
                    , int.Parse(fields[3])
                    , int.Parse(fields[4])
                    , int.Parse(fields[5]));
            }
            catch {
                return false;
            }
            time = time.AddHours(-timezone);
            return true;
        }

        /// <summary>
        /// Reads info under info_lock so the read can't overlap ConnectPort filling its fields.
        /// </summary>
        public GSMModuleInfo Info {
            get {
                GSMModuleInfo copyInfo;
                lock (info_lock) {
                    copyInfo = info;
                }
                return copyInfo;
            }
        }

        /// <summary>
        /// Queries the modem live under _portLock so the exchange can't interleave with a timer
        /// tick. With the port closed, it returns -1 signal, -1 battery, RS_Unknown and operator
        /// None.
        /// </summary>
        public GSMModuleState State {
            get {
                GSMModuleState state = new GSMModuleState(-1, -1, RegistrationState.RS_Unknown, "None");
                lock (_portLock) {
                    if (!port.IsOpen) {
                        return state;
                    }
                    string result;
                    port.ReadExisting();
                    port.Write("AT+COPS?\r\n");
                    ReadToResult(out result, true);
                    if (result.Length > 0) {
                        if (result.StartsWith("+COPS: ")) {
                            result = result.Substring(7);
                        }
                        // The operator name is the third field, so 0,0,"Name" gives Name; a
                        // shorter answer leaves None.
                        var fields = result.Split(',');
                        if (fields.Length > 2) {
                            state.Operator = RemoveQuotes(fields[2]);
                        }
                    }
                    port.Write("AT+CREG?\r\n");
                    ReadToResult(out result, true);
                    if (result.Length > 0) {
                        if (result.StartsWith("+CREG: ")) {
                            result = result.Substring(7);
                        }
                        // The second field is the registration status: 0,1 gives RS_RegisteredHome
                        // and 0,5 gives roaming. 4 and any other value fall to RS_Unknown.
                        var fields = result.Split(',');
                        if (fields.Length > 1) {
                            switch (fields[1]) {
                            case "0":
                                state.Registration = RegistrationState.RS_NotRegistered;
                                break;
                            case "1":
                                state.Registration = RegistrationState.RS_RegisteredHome;
                                break;
                            case "2":
                                state.Registration = RegistrationState.RS_Searching;
                                break;
                            case "3":
                                state.Registration = RegistrationState.RS_Denied;
                                break;
                            case "5":
                                state.Registration = RegistrationState.RS_RegisteredRoaming;
                                break;
                            default:
                                state.Registration = RegistrationState.RS_Unknown;
                                break;
                            }
                        }
                    }
                    // Both queries share one final OK. Signal strength is the first +CSQ field and
                    // battery charge is the second +CBC field, so +CBC: 0,85 gives 85.
                    port.Write("AT+CSQ;+CBC\r\n");
                    string[] lines;
                    ReadToResult(out lines, true);
                    foreach (var line in lines) {
                        if (line.StartsWith("+CSQ: ")) {
                            var p = line.Substring(6);
                            var fields = p.Split(',');
                            state.SignalStrength = int.Parse(fields[0]);
                        }
                        else if (line.StartsWith("+CBC: ")) {
                            var p = line.Substring(6);
                            var fields = p.Split(',');
                            state.BatteryCharge = int.Parse(fields[1]);
                        }
                    }
                }
                return state;
            }
        }
    }

    /// <summary>
    /// Builds each GSMModule from its object id and configuration.
    /// </summary>
    [NgpApplication(ApplicationName = "GSMModule")]
    public class GSMModuleFactory: ServiceFactoryBase<GSMModule, GSMModuleConfig> {
        override protected GSMModule CreateInstance(IContainerNamed theAppContainer, String objectId, GSMModuleConfig configuration)
        {
            return new GSMModule(theAppContainer, objectId, configuration);
        }
    }
}
