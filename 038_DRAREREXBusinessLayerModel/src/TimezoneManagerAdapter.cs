/*
 * Wraps a time-zone manager. It keeps a list of zones sorted by short name and forwards manager
 * changes as TimezonesChanged on the UI thread. GetZones fills the list lazily. Every GetSnapshot
 * call and every change notification replaces the list. Transactions come straight from the
 * manager. Dispose unsubscribes and disposes the wrapped manager, so the adapter owns it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Global;

namespace DRAREREX.BusinessLayer.Model
{
    public class TimezoneManagerAdapter : ITimezoneManager, IDisposable
    {
        private readonly IManager<Timezone> _timezoneManager;
        /// <summary>
        /// _zones is null until first loaded, and an empty list when a snapshot could not be taken.
        /// </summary>
        private IEnumerable<Timezone> _zones;

        #region Implementation of IDisposable

        public void Dispose()
        {
            _timezoneManager.ChangedHandler -= timezonesManager_ChangedHandler;
            ((IDisposable)_timezoneManager).Dispose();
        }

        #endregion

        public TimezoneManagerAdapter( IDomain domain, IManager<Timezone> timezoneManager )
        {
            Domain = Guard.ArgumentNotNull( domain, "domain" );
            _timezoneManager = Guard.ArgumentNotNull( timezoneManager, "timeZoneManager" );
            _timezoneManager.ChangedHandler += timezonesManager_ChangedHandler;
        }

        #region Implementation of ITimezoneManager

        public event DataEventHandler<ISnapshot<Timezone>> TimezonesChanged;

        public IDomain Domain { get; private set; }

        /// <summary>
        /// The snapshot is used only to load the list and is disposed at once. If loading fails,
        /// _zones becomes an empty list, so no retry happens until a change or a GetSnapshot call.
        /// </summary>
        public IEnumerable<Timezone> GetZones()
        {
            if ( _zones == null )
            {
                using (ISnapshot<Timezone> snapshot = getSnapshot())
                {
                    updateTimezones(snapshot);
                }
            }

            return _zones.CreateBufferedIterator();
        }

        /// <summary>
        /// The snapshot is returned undisposed for the caller. It is null when MakeSnapshot threw,
        /// and the zone list is then emptied.
        /// </summary>
        public ISnapshot<Timezone> GetSnapshot()
        {
            ISnapshot<Timezone> snapshot = getSnapshot();
            updateTimezones( snapshot );
            return snapshot;
        }

        public ITransaction<Timezone> GetTransaction()
        {
            return _timezoneManager.Begin();
        }

        #endregion

        private void updateTimezones( ISnapshot<Timezone> snapshot )
        {
            if ( snapshot == null )
            {
                _zones = new List<Timezone>();
                return;
            }

            _zones = new List<Timezone>(snapshot.Get().OrderBy( zone => zone.Name.Short ));
        }

        /// <summary>
        /// Exceptions from MakeSnapshot are registered through Guard and swallowed, and null is
        /// returned instead.
        /// </summary>
        private ISnapshot<Timezone> getSnapshot()
        {
            ISnapshot<Timezone> snapshot = null;
            try
            {
                snapshot = _timezoneManager.MakeSnapshot( false );
            }
            catch ( Exception exc )
            {
                Guard.RegisterException( exc, "[TimezoneManagerAdapter] An error occurred in attempt to get list of time zones" );
            }
            return snapshot;
        }

        /// <summary>
        /// The snapshot is taken on the notifying thread. If no ISynchronizeInvoke is registered
        /// yet, the change is logged and dropped.
        /// </summary>
        private void timezonesManager_ChangedHandler( object sender, EventArgs e )
        {
            ISnapshot<Timezone> snapshot = getSnapshot();
            if ( snapshot != null )
            {
                ISynchronizeInvoke uiSynchronizer = ServiceLocator.GetInstanceOrDefault<ISynchronizeInvoke>();
                if ( uiSynchronizer == null )
                {
                    Log.Warn( "Event from NGP is received before ISynchronizeInvoke injection." );
                    return;
                }

                uiSynchronizer.SyncMarshalToUIThreadIfRequired( () => onTimezonesChanged( snapshot ) );
            }
        }

        /// <summary>
        /// The list is updated before subscribers run, so GetZones inside a handler sees the new
        /// zones. The snapshot is disposed after the handlers return, so handlers must not keep it.
        /// </summary>
        private void onTimezonesChanged( ISnapshot<Timezone> snapshot )
        {
            updateTimezones( snapshot );

            DataEventHandler<ISnapshot<Timezone>> temp = TimezonesChanged;
            if ( temp != null )
            {
                temp( this, new DataEventArgs<ISnapshot<Timezone>>( snapshot ) );
            }

            snapshot.Dispose();
        }
    }
}
