/*
 * Geographic map that stores a keyword string and moves its markers when the map manager reports a
 * new geographic position for a component. Three of the four constructors fetch IMapManager from
 * the service locator and attach a position handler; the MapMeta constructor does neither. The
 * handler finds the marker by component name and passes the move to CallHelper.AsyncInvoke, with
 * longitude as X and latitude as Y. Keywords are serialized after the base map entries.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;

using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.LocalizableResources;
using DetectorEventDetails = DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;

namespace DRAREREX.BusinessLayer.Model.Map
{
    [Serializable]
    public class GeoMap : Map, IGeoMap
    {
        #region Product properties

        const string ENTRY_KEYWORDS = "keywords";
        #endregion
        private string _currentKeywords;
        private IMapManager _mapManager;

        public string Keywords
        {
            get { return _currentKeywords; }
            set
            {
                // Assigning the same value again returns early, so SetModified runs only on a real
                // change.
                if (object.Equals(_currentKeywords, value))
                    return;

                _currentKeywords = value;
                SetModified();
            }
        }

        #region Constructors

        public GeoMap(Guid id, string providerId, string mapTypeId)
          : base(id, providerId, mapTypeId)
        {
            subscribeToMapManagerEvents();
        }


        public GeoMap(Norvivio.Bl.Maps.MapFull mapFull) : base(mapFull)
        {
            // Going through the property marks the map modified unless the incoming keywords are
            // null, because the field starts as null.
            Keywords = mapFull.Data.Keywords;

            subscribeToMapManagerEvents();
        }

        public GeoMap(Norvivio.Bl.Maps.MapMeta mapMeta) : base(mapMeta) { }

        protected GeoMap(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            subscribeToMapManagerEvents();
        }
        #endregion

        #region Overriden methods

        protected override void Serialize(StreamingInfo info)
        {
            base.Serialize(info);

            info.Serialize(ENTRY_KEYWORDS, ref _currentKeywords);
        }

        public override bool IsEligibleAsChildFor(IMap map)
        {
            // A geographic map is never accepted as the child of any map.
            return false;
        }

        #endregion

        #region Private methods

        void subscribeToMapManagerEvents()
        {
            _mapManager = Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<IMapManager>();

            // Removing before adding keeps this instance's handler attached only once if this
            // method runs again against the same manager.
            _mapManager.UpdateMarkerPosition -= mapManager_UpdateMarkerPosition;
            _mapManager.UpdateMarkerPosition += mapManager_UpdateMarkerPosition;
        }

        private void mapManager_UpdateMarkerPosition(object sender, DataEventArgs<Pair<string, DetectorEventDetails.GeoPositionInfo>> e)
        {
            // The match is the first marker whose component name equals the event's first item
            // exactly; events for unknown names are ignored.
            var marker = Markers.FirstOrDefault(a => a.ComponentName == e.Data.First);

            if (marker != null)
            {
                CallHelper.AsyncInvoke(() =>
                {
                    // The coordinates are narrowed from double to float; for example longitude
                    // 37.6 and latitude 55.7 become the point (37.6f, 55.7f).
                    marker.ChangePosition(new global::System.Drawing.PointF((float)e.Data.Second.Longitude, (float)e.Data.Second.Latitude), true);

                });
            }
        }

        #endregion
    }
}
