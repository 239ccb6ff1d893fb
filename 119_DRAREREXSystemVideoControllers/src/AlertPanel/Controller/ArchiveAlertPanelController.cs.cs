/*
 * Shows archive alerts on the alert panel, limited by a severity filter. Setting Filter to a
 * different value calls the inherited ReloadAlerts. FillAlerts asks the archive cache for alerts
 * that match the current filter, up to MaxAlertCount, and passes them together with the cache to
 * ShowAlerts. ShowAlert checks each alert against the filter again before it is displayed.
 */
using System;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.AlertCache;
using DRAREREX.System.Video.Contracts.Controls.AlertPanel;
using DRAREREX.System.Video.Contracts.Controls.AlertSelector;
using garvito.ngp.BusinessLayer;
using ESeverity = Norvivio.Bl.Events.AlertState.Types.ESeverity;

namespace DRAREREX.System.Video.Controllers.AlertPanel.Controller
{
    public class ArchiveAlertPanelController : 
        BaseAlertPanelController, 
        IArchiveAlertPanelController
    {
        #region Fields

        private AlertPanelEventFilter _filter;
        private readonly IArchiveAlertCache _alertCache;

        #endregion

        #region Ctor.

        public ArchiveAlertPanelController(
            IArchiveAlertCache alertCache,
            IAlertPanel alertPanel, 
            IUIControlsFactory controlFactory,
            TimeSpan alertPreviewDuration,
            int maxAlertCount) : 
            base(alertCache, alertPanel, controlFactory, alertPreviewDuration, maxAlertCount)
        {
            _alertCache = alertCache;
        }
        
        #endregion

        #region Properties

        public AlertPanelEventFilter Filter
        {
            get { return _filter; }
            set
            {
                // Assigning the current value again does nothing, so no reload happens.
                if (_filter != value)
                {
                    _filter = value;
                    ReloadAlerts();
                }
            }
        }

        #endregion

        #region Methods

        protected override IAlertThumbnail ShowAlert(IAlertInfo alertInfo, IBaseAlertCache cache)
        {
            //проверить не убрали ли у нас фильтр, если фильтр не проходит то не показываем тревогу 
            if (isAlertMatchedFilter(alertInfo))
            {
                return base.ShowAlert(alertInfo, cache);
            }
            // An alert that fails the filter is removed as an alert source, and no thumbnail is
            // returned.
            RemoveAlertSource(alertInfo);
            return null;
        }

        #endregion

        #region Private methods

        private bool isAlertMatchedFilter(IAlertInfo alertInfo)
        {
            if (alertInfo == null)
            {
                return false;
            }

            // A null alert never passes. Each severity is tested against its own filter value,
            // notice alerts are tested against All, and any other severity is rejected.
            switch (alertInfo.Severity)
            {
                case ESeverity.SvFalse:
                    return _filter.IsSet(AlertPanelEventFilter.False);

                case ESeverity.SvWarning:
                    return _filter.IsSet(AlertPanelEventFilter.Warning);

                case ESeverity.SvAlarm:
                    return _filter.IsSet(AlertPanelEventFilter.Alarm);

                case ESeverity.SvNotice:
                    return _filter.IsSet(AlertPanelEventFilter.All);
            }

            return false;
        }

        protected override void FillAlerts()
        {
            // The cache receives _filter and MaxAlertCount. Whatever it returns still passes
            // through ShowAlert's own filter check.
            ShowAlerts(_alertCache.GetAlertInfoCollection(_filter, MaxAlertCount), _alertCache);
        }

        #endregion
    }
}
