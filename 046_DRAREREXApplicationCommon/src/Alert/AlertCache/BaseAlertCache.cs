/*
 * Base for an alert cache that listens to the business layer for camera load, security
 * configuration and camera collection changes. On any of these it detaches from the previously
 * watched camera adapters, attaches to the current ones and, once every zone reports initialized,
 * passes the subclass's Reinitialize to CallHelper.AsyncInvoke. Zone alert changes and connection
 * state changes go to abstract handlers. Subclasses report their results through the protected On
 * methods, which raise the public events. CameraAdapterCollection is the shared state: the
 * snapshot of adapters whose events are attached, or null when none are.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.AlertCache;
using DRAREREX.System.Video.Contracts.Controls.AlertSelector;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Controls.AlertSelector;
using DRAREREX.System.Video.OpenGL.Archive;
using garvito.ngp.BusinessLayer;
using System;
using System.Collections.Generic;
using System.Linq;


namespace DRAREREX.Application.Common.Alert.AlertCache
{
    public abstract class BaseAlertCache : IBaseAlertCache
    {
        protected readonly IBusinessLayerProvider BusinessProvider;

        protected readonly IVideoMonitorModelProxy VideoModel;

        /// <summary>
        /// Snapshot of the adapters this cache is subscribed to. Unsubscribing walks this same
        /// snapshot, so handlers are removed from the adapters they were attached to even after the
        /// provider's collection has changed.
        /// </summary>
        protected IEnumerable<ICameraAdapter> CameraAdapterCollection
        {
            get;
            private set;
        }


        #region Ctor

        /// <summary>
        /// Only provider-level events are attached here; zone events are attached on the first of
        /// them to fire, so CameraAdapterCollection stays null until then.
        /// </summary>
        public BaseAlertCache([NotNull]IBusinessLayerProvider businessProvider, [NotNull]IVideoMonitorModelProxy model)
        {
            BusinessProvider = Guard.ArgumentNotNull(businessProvider, "businessProvider");

            VideoModel = Guard.ArgumentNotNull(model, "model");

            BusinessProvider.CameraLoadFinished += businessProvider_CameraLoadFinished;
            BusinessProvider.MainSecurityManager.SecurityConfigurationChanged += securityManager_SecurityConfigurationChanged;
            BusinessProvider.AvailableCameraAdapterCollectionChanged += businessLayerProvider_AvailableCameraAdapterCollectionChanged;
        }

        #endregion


        #region IDisposable

        /// <summary>
        /// Provider handlers come off first, then the zone handlers; unsubscribeFromZoneEvents
        /// returns early when nothing was attached.
        /// </summary>
        public virtual void Dispose()
        {
            BusinessProvider.MainSecurityManager.SecurityConfigurationChanged -= securityManager_SecurityConfigurationChanged;

            BusinessProvider.AvailableCameraAdapterCollectionChanged -= businessLayerProvider_AvailableCameraAdapterCollectionChanged;

            BusinessProvider.CameraLoadFinished -= businessProvider_CameraLoadFinished;

            unsubscribeFromZoneEvents();
        }

        #endregion


        #region IAlertCache

        public event DataEventHandler<Pair<bool, IEnumerable<Guid>>> ConnectionBroken;

        public event DataEventHandler<Guid> RemoveAlertRequested;

        public event DataEventHandler<Guid> AddAlertRequested;

        public event EventHandler ReinitializeRequested;


        public abstract IAlertInfo CreateAlertInfo(Guid alertId);

        #endregion


        #region Private

        /// <summary>
        /// Detector type falls back to Unknown and the detector event stays null when the alert has
        /// no first detector event; the user name is set only for processed alerts.
        /// </summary>
        protected IAlertInfo CreateAlertInfo(IAlert alert, ICameraAdapter cameraAdapter)
        {
            string userName = getUserName(alert);

            var firstDetectorEvent = alert.GetFirstDetectorEvent();

            DetectorType detectorType = (firstDetectorEvent != null) ? firstDetectorEvent.Type : DetectorType.Unknown;

            return new AlertInfo(
                alert.Id,
                alert.WritingArchiveName,
                cameraAdapter,
                cameraAdapter.DisplayIdWithName,
                alert.GetDetectorTime(),
                alert.State,
                detectorType,
                firstDetectorEvent,
                userName,
                AlertTooltipFullStrategy.GetFullTooltipText(alert, firstDetectorEvent, cameraAdapter),
                alert.Severity,
                new DetectorMetadataBuilder(cameraAdapter, alert)
                );
        }


        /// <summary>
        /// Returns the reviewer only when the alert is Processed and null in every other state; an
        /// empty or null reviewer is logged but still returned as is.
        /// </summary>
        private static string getUserName(IAlert alert)
        {
            string result = null;

            if (alert.State == AlertState.Processed)
            {
                result = alert.Reviewer;

                if (String.IsNullOrEmpty(result))
                {
                    Log.Debug("[AlertSelectorController]: Alert reviewer is null or empty");
                }
            }

            return result;
        }

        private void businessLayerProvider_AvailableCameraAdapterCollectionChanged(object sender, EventArgs e)
        {
            reinitialize();
        }
        
        private void securityManager_SecurityConfigurationChanged(object sender, EventArgs e)
        {
            reinitialize();
        }

        private void businessProvider_CameraLoadFinished(object sender, EventArgs e)
        {
            reinitialize();
        }

        /// <summary>
        /// Unsubscribing first keeps handlers from being attached twice to adapters that appear in
        /// both the old and the new collection. Subscribing then refreshes the snapshot that the
        /// readiness check reads.
        /// </summary>
        private void reinitialize()
        {
            unsubscribeFromZoneEvents();

            subscribeToZoneEvents();

            doReinitializeIfOnlyAllZoneInitialized();
        }

        private void subscribeToZoneEvents()
        {
            CameraAdapterCollection = BusinessProvider.AvailableCameraAdapterCollection;

            foreach (ICameraAdapter adapter in CameraAdapterCollection)
            {
                adapter.IsConnectionBrokenChanged += cameraAdapter_IsConnectionBrokenChanged;
                adapter.Zone.AlertChanged += zone_AlertChanged;
                adapter.Zone.Initialized += zone_Initialized;
            }
        }

        private void unsubscribeFromZoneEvents()
        {
            if (CameraAdapterCollection == null)
            {
                return;
            }

            foreach (ICameraAdapter adapter in CameraAdapterCollection)
            {
                adapter.IsConnectionBrokenChanged -= cameraAdapter_IsConnectionBrokenChanged;
                adapter.Zone.AlertChanged -= zone_AlertChanged;
                adapter.Zone.Initialized -= zone_Initialized;
            }

            CameraAdapterCollection = null;
        }

        private void zone_Initialized(object sender, EventArgs e)
        {
            doReinitializeIfOnlyAllZoneInitialized();
        }

        /// <summary>
        /// All() is true for an empty collection, so with no cameras Reinitialize is requested at
        /// once. After all zones are initialized, each further Initialized event requests it again.
        /// This relies on CameraAdapterCollection being non-null, which holds after
        /// subscribeToZoneEvents and while zone handlers are attached.
        /// </summary>
        private void doReinitializeIfOnlyAllZoneInitialized()
        {
            if (CameraAdapterCollection.All(a => a.Zone.IsInitialized))
            {
                CallHelper.AsyncInvoke(Reinitialize);
            }
        }

        /// <summary>
        /// Events without an alert are dropped. The sender is the zone that raised the event and is
        /// passed on cast to ISecuredZoneProxy.
        /// </summary>
        private void zone_AlertChanged(object sender, DataEventArgs<IAlert> e)
        {
            if (e.Data == null)
            {
                return;
            }

            ProcessAlertChanged((ISecuredZoneProxy)sender, e.Data);
        }

        /// <summary>
        /// The `as` cast yields null when the sender is not an ICameraAdapter, and that null is
        /// passed on unchanged.
        /// </summary>
        private void cameraAdapter_IsConnectionBrokenChanged(object sender, EventArgs e)
        {
            var cameraAdapter = sender as ICameraAdapter;

            ProcessConnectionBrokenChanged(cameraAdapter);
        }


        /// <summary>
        /// The flag travels as the first item of the pair and the alert ids as the second, e.g.
        /// (true, ids) when the connection has just broken.
        /// </summary>
        protected void OnConnectionBroken(IEnumerable<Guid> alertGuids, bool isConnectionBroken)
        {
            CallHelper.Call<Pair<bool, IEnumerable<Guid>>>(ConnectionBroken, this, new Pair<bool, IEnumerable<Guid>>(isConnectionBroken, alertGuids));
        }

        protected void OnRemoveAlert(Guid alertId)
        {
            CallHelper.Call(RemoveAlertRequested, this, alertId);
        }

        protected void OnAddAlert(Guid alertId)
        {
            CallHelper.Call(AddAlertRequested, this, alertId);
        }

        protected void OnReinitializeRequested()
        {
            CallHelper.Call(ReinitializeRequested, this);
        }

        protected abstract void ProcessAlertChanged(ISecuredZoneProxy zoneProxy, IAlert e);

        protected abstract void ProcessConnectionBrokenChanged(ICameraAdapter cameraAdapter);
        protected abstract void Reinitialize();
        #endregion
    }
}
