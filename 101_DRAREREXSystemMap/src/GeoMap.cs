/*
 * Keeps a change-tracked keywords string for a serializable map and links its video-camera markers
 * to camera adapters, matching adapter Name against marker ComponentName. Adding a marker
 * subscribes the map to that adapter's DetectorEvent and removing it unsubscribes. After
 * deserialization, and whenever the provider's adapter collection is changing, camera markers with
 * a matching adapter are subscribed again. A GeoPosition detector event moves the matching marker.
 * Positions are read from and written to the camera's GeoLocationLatitude and GeoLocationLongitude
 * settings, and coordinates in brackets in the adapter's display name serve as a fallback when
 * reading.
 */
using System;
using DRAREREX.BusinessLayer.Contracts;
using System.Runtime.Serialization;
using System.Drawing;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.BaseUtils.Logging;
using Drarerex.Ngp.BusinessLayer.Configuration;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.BusinessLayer.Utility;
using System.Linq;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Map
{
    [Serializable]
    public class GeoMap : Map, IGeoMap
    {
        private const string ENTRY_KEYWORDS = "keywords";

        /// <summary>
        /// Snapshot taken by SetAsBaseState and restored by Revert.
        /// </summary>
        private string _initialKeywords;
        private string _currentKeywords;
        private readonly IBusinessLayerProvider _businessLayerProvider;

        #region public properties
        public string Keywords
        {
            get { return _currentKeywords; }
            set
            {
                // The static Equals handles nulls, and assigning the current value does not call
                // SetModified.
                if (!Equals(_currentKeywords, value))
                {
                    _currentKeywords = value;
                    SetModified();
                }
            }
        }
        #endregion
      
        public GeoMap(Guid id) : base(id)
        {
           _businessLayerProvider = DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>();
        }

        protected GeoMap(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _businessLayerProvider = DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>();

            // Assigned through the property, so any non-null stored value also calls SetModified.
            Keywords = info.TryGetValue<string>(ENTRY_KEYWORDS);

            // Only this constructor subscribes to the collection-changing event, and Dispose
            // removes that subscription.
            _businessLayerProvider.AvailableCameraAdapterCollectionChanging += businessLayerProvider_AvailableCameraAdapterCollectionChanging;
        }

        #region public methods
        public void Dispose()
        {
            _businessLayerProvider.AvailableCameraAdapterCollectionChanging -= businessLayerProvider_AvailableCameraAdapterCollectionChanging;
        }

        void businessLayerProvider_AvailableCameraAdapterCollectionChanging(object sender, global::System.EventArgs e)
        {
            // Removing the handler before adding it means an adapter that already had the handler
            // once still has it only once.
            foreach (IMarker marker in Markers)
            {
                var videoCameraMarker = marker as IVideoCameraMarker;

                if (videoCameraMarker != null)
                {
                    var adapter = getCameraAdapter(videoCameraMarker);

                    if (adapter != null)
                    {
                        adapter.DetectorEvent -= previewCamera_DetectorEvent;
                        adapter.DetectorEvent += previewCamera_DetectorEvent;
                    }
                }
            }
        }

        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);

            // Runs the resubscription after base deserialization has finished, so restored camera
            // markers receive detector events.
            businessLayerProvider_AvailableCameraAdapterCollectionChanging(this, new global::System.EventArgs());
        }

        public override void AddMarker(IMarker marker)
        {
            var videoCameraMarker = marker as IVideoCameraMarker;

            if (videoCameraMarker != null)
            {
                var adapter = getCameraAdapter(videoCameraMarker);
                if (adapter != null)
                    adapter.DetectorEvent += previewCamera_DetectorEvent;
            }

            base.AddMarker(marker);
        }

        public override bool RemoveMarker(IMarker marker)
        {
            var videoCameraMarker = marker as IVideoCameraMarker;

            if (videoCameraMarker != null)
            {
                // Unsubscribes before the base removal, using the same name lookup as AddMarker.
                var adapter = getCameraAdapter(videoCameraMarker);
                if (adapter != null)
                    adapter.DetectorEvent -= previewCamera_DetectorEvent;
            }

            return base.RemoveMarker(marker);
        }

        private void previewCamera_DetectorEvent(object sender, DetectorEventArgs e)
        {
            var camera = sender as INamedComponent;
            // The sending camera is matched to a marker by Name against ComponentName, and an
            // event for a camera with no marker is ignored.
            var videoCameraMarker = Markers.FirstOrDefault(m => camera.Name == m.ComponentName);

            if (videoCameraMarker == null)
                return;

            switch (e.Type)
            {
                case DetectorType.GeoPosition:
                    // Only the last detail counts, and only when it is a GeoPositionInfo.
                    var geoPositionInfo = e.Details.Last() as DetectorEventDetails.GeoPositionInfo;

                    if (geoPositionInfo != null)
                    {
                        Log.Debug(string.Format("GeoPositionInfo {0}/{1}", geoPositionInfo.Longitude, geoPositionInfo.Latitude));
                        
                        // X holds longitude and Y holds latitude, so a fix at latitude 55.7 and
                        // longitude 37.6 becomes PointF(37.6, 55.7).
                        videoCameraMarker.ChangePosition(new PointF(geoPositionInfo.Longitude, geoPositionInfo.Latitude));
                        (videoCameraMarker as IVideoCameraMarker)?.ResetImmersionData();
                    }
                    break;
            }
        }
    
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue(ENTRY_KEYWORDS, Keywords);
        }

        public override void SetAsBaseState()
        {
            // Records the keywords alongside the base state that Revert restores.
            _initialKeywords = Keywords;

            base.SetAsBaseState();
        }

        public override void Revert()
        {
            // Writes the field directly, so reverting the keywords does not call SetModified.
            _currentKeywords = _initialKeywords;

            base.Revert();
        }

        public void UpdateCamerasPositions(global::System.Collections.Generic.IEnumerable<IVideoCameraMarker> updatedMarkers)
        {
            updatedMarkers.ForEach(m => UpdatePositionFromSettings(m));
        }

        public void SaveCamerasPositions()
        {
            // Y is written as latitude and X as longitude. A marker with no adapter reaches
            // setCameraLocation with null, and the catch there absorbs the failure.
            foreach (var cameraMarker in Markers.Where(marker => marker is IVideoCameraMarker).Cast<IVideoCameraMarker>())
            {
                setCameraLocation(getCameraAdapter(cameraMarker), cameraMarker.Position.Y, cameraMarker.Position.X);
            }
        }

        public void UpdatePositionFromSettings(IVideoCameraMarker marker)
        {
            double latitude;
            double longitude;

            var adapter = getCameraAdapter(marker);

            this.getCameraLocation(adapter, out latitude, out longitude);
            // Settings win when either coordinate is non-zero. getCameraLocation also returns (0,
            // 0) on failure, so that case falls through to the display name.
            if (latitude != 0 || longitude != 0)
            {
                marker.Position = new PointF((float)longitude, (float)latitude);
                marker.ResetImmersionData();

                return;
            }


            // The greedy prefix picks the last bracketed pair or triple in the name. The first
            // number becomes latitude and the second longitude, a third is ignored, and each group
            // accepts only digits and a dot.
            var re = new global::System.Text.RegularExpressions.Regex(@".*\[(?<first>\d*\.?\d*),(?<second>\d*\.?\d*)(,(?<third>\d*\.?\d*))?\].*");

            // Spaces are stripped first, so "Gate [55.75, 37.62]" becomes "Gate[55.75,37.62]" and
            // gives latitude 55.75 and longitude 37.62. With no adapter the empty name never
            // matches and the marker keeps its position.
            var name = adapter != null ? adapter.DisplayName.Replace(" ", "") : string.Empty;
            var match = re.Match(name);
            if (match.Success)
            {
                // Both numbers must parse under the invariant culture, which makes the dot the
                // decimal separator. If either fails, the position is left unchanged.
                if (double.TryParse(match.Groups["first"].Value, global::System.Globalization.NumberStyles.Float, global::System.Globalization.CultureInfo.InvariantCulture, out latitude) && double.TryParse(match.Groups["second"].Value, global::System.Globalization.NumberStyles.Float, global::System.Globalization.CultureInfo.InvariantCulture, out longitude))
                {
                    marker.Position = new PointF((float)longitude, (float)latitude);
                    marker.ResetImmersionData();
                }
            }
        }

        #endregion

        #region private methods
        private ICameraAdapter getCameraAdapter(IVideoCameraMarker marker)
        {
            if (marker == null) return null;
            
            // Returns the first adapter whose Name equals the marker's ComponentName by ordinal,
            // case-sensitive string equality, and null entries are skipped.
            return _businessLayerProvider.AvailableCameraAdapterCollection.
                      FirstOrDefault(adapter => adapter != null && adapter.Name == marker.ComponentName);
        }

        private void getCameraLocation(ICameraAdapter cameraAdapter, out double latitude, out double longitude)
        {
            try
            {
                // Any failure, such as a null adapter, a camera that is not IConfigurable or a
                // value that is not a boxed double, yields a latitude and longitude of 0.
                ISettings settings = ((IConfigurable)cameraAdapter.Camera).GetSettings();
                latitude = (double)settings.PropertiesValue[settings.GetPropertyByName("GeoLocationLatitude")].Value;
                longitude = (double)settings.PropertiesValue[settings.GetPropertyByName("GeoLocationLongitude")].Value;
            }
            catch
            {
                latitude = longitude = 0;
            }
        }

        private void setCameraLocation(ICameraAdapter cameraAdapter, double latitude, double longitude)
        {
            try
            {
                ISettings settings = ((IConfigurable)cameraAdapter.Camera).GetSettings();
                settings.PropertiesValue[settings.GetPropertyByName("GeoLocationLatitude")].Value = latitude;
                settings.PropertiesValue[settings.GetPropertyByName("GeoLocationLongitude")].Value = longitude;
                // Save persists both values. Any exception is swallowed, so callers get no sign of
                // failure.
                settings.Save();
            }
            catch
            {
            }
        }
        #endregion
    }
}
