/*
 * Keeps alert records grouped by severity in four lists, each capped at MAX_ALERT_COUNT, plus a
 * combined list that the lookups by adapter or id search. AddAlert wraps one IAlert, files it by
 * severity and updates that severity list and the combined list together. AddRange merges another
 * collection list by list and then rebuilds the combined list. Once a list is full, single adds
 * keep its earliest alerts, while merges keep its latest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using Norvivio.Bl.Events;

namespace DRAREREX.System.Video.Controllers.AlertPanel
{
    public class AlertCollection
    {
        #region Constants

        public const int MAX_ALERT_COUNT = 100;

        #endregion

        #region Fields

        private readonly List<AlertData> _alarmAlerts;
        private readonly List<AlertData> _falseAlerts;
        private readonly List<AlertData> _warnindAlerts;
        private readonly List<AlertData> _undeterminedAlerts;

        /// <summary>
        /// Union of the four severity lists. Lookups read only this list, so every change to a
        /// severity list is mirrored here.
        /// </summary>
        private readonly List<AlertData> _allAlerts;

        #endregion

        public AlertCollection()
        {
            _allAlerts = new List<AlertData>();
            _alarmAlerts = new List<AlertData>();
            _falseAlerts = new List<AlertData>();
            _warnindAlerts = new List<AlertData>();
            _undeterminedAlerts = new List<AlertData>();
        }

        /// <summary>
        /// Returns a new list, so callers can change it without touching the stored alerts.
        /// Adapters are matched with ==.
        /// </summary>
        public IList<AlertData> GetAlertDataFor(ICameraAdapter adapter)
        {
            var alerts = new List<AlertData>();
            alerts.AddRange(_allAlerts.Where(data => data.CameraAdapter == adapter));
            return alerts;
        }

        public AlertData GetAlertDataBy(Guid alertId)
        {
            return _allAlerts.FirstOrDefault(data => data.AlertId == alertId);
        }

        #region Properties

        public IEnumerable<AlertData> WarningAlerts
        {
            get { return _warnindAlerts; }
        }

        public IEnumerable<AlertData> FalseAlerts
        {
            get { return _falseAlerts; }
        }

        public IEnumerable<AlertData> UndeterminedAlerts
        {
            get { return _undeterminedAlerts; }
        }

        public IEnumerable<AlertData> AlarmAlerts
        {
            get { return _alarmAlerts; }
        }

        public IEnumerable<AlertData> AllAlerts
        {
            get { return _allAlerts; }
        }

        #endregion

        #region Methods

        public void AddAlert(IAlert alert, ICameraAdapter adapter)
        {
            // Any severity other than false, warning or alarm, notice included, goes to the
            // undetermined list.
            var dataCollection = _undeterminedAlerts;
            switch (alert.State.Severity)
            {
                case AlertState.Types.ESeverity.SvFalse:
                    dataCollection = _falseAlerts;
                    break;

                case AlertState.Types.ESeverity.SvWarning:
                    dataCollection = _warnindAlerts;
                    break;

                case AlertState.Types.ESeverity.SvAlarm:
                    dataCollection = _alarmAlerts;
                    break;
            }

            var alertData = new AlertData(adapter, alert);
            addAlertDataTo(dataCollection, alertData);
        }

        public void AddRange(AlertCollection collection)
        {
            addAlertDataTo(_alarmAlerts, collection.AlarmAlerts);
            addAlertDataTo(_falseAlerts, collection.FalseAlerts);
            addAlertDataTo(_undeterminedAlerts, collection.UndeterminedAlerts);
            addAlertDataTo(_warnindAlerts, collection.WarningAlerts);

            // The combined list is rebuilt from the severity lists after trimming.
            _allAlerts.Clear();
            // The result is grouped as alarm, false, undetermined, warning, and is sorted only
            // within each group.
            _allAlerts.AddRange(_alarmAlerts.Concat(_falseAlerts).Concat(_undeterminedAlerts).Concat(_warnindAlerts));
        }

        public void Clear()
        {
            _allAlerts.Clear();
            _alarmAlerts.Clear();
            _falseAlerts.Clear();
            _undeterminedAlerts.Clear();
            _warnindAlerts.Clear();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Appends items not already held, then drops the earliest alert one at a time until the list is back at
        /// the cap, so the latest ones are kept; ties go to the first match.
        /// </summary>
        private void addAlertDataTo(List<AlertData> collection, IEnumerable<AlertData> dataToAdd)
        {
            //Добавляем все данные и сортируем.
            collection.AddRange(dataToAdd.Except(collection).ToList());

            // Except found duplicates by AlertData's default equality, which the class does not
            // override, so only the very same instance is skipped. Example: 95 held plus 10 new
            // gives 105, and five passes drop the five earliest.
            while (collection.Count > MAX_ALERT_COUNT)
            {
                //Удаляем наиболее ранний тревоги.
                var minAlrt = collection.FirstOrDefault(aInfo => aInfo.LocalTimeRiseAt == collection.Min(ai => ai.LocalTimeRiseAt));
                collection.Remove(minAlrt);
            }
            // The list is sorted after trimming, so it ends in ascending LocalTimeRiseAt order
            // through AlertData.CompareTo.
            collection.Sort();
        }

        /// <summary>
        /// Adds one record. Below the cap it is appended to both lists without sorting; otherwise
        /// it can only displace the latest record.
        /// </summary>
        private void addAlertDataTo(List<AlertData> collection, AlertData info)
        {
            if (collection.Count < MAX_ALERT_COUNT)
            {
                collection.Add(info);
                _allAlerts.Add(info);
                return;
            }

            //Удаляем аларм с самой поздней датой
            var maxAlarm = collection.FirstOrDefault(aInfo => aInfo.LocalTimeRiseAt == collection.Max(ai => ai.LocalTimeRiseAt));
            // The comparison is strict. With a full list whose latest alert is at 10:00, a 09:00
            // alert replaces it. An alert at 10:00 or 11:00 is dropped, and neither list changes.
            if (maxAlarm.LocalTimeRiseAt > info.LocalTimeRiseAt)
            {
                collection.Remove(maxAlarm);
                _allAlerts.Remove(maxAlarm);

                collection.Add(info);
                _allAlerts.Add(info);
                collection.Sort();
            }
        }

        #endregion
    }
}
