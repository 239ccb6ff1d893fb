/*
 * Builds a detector component from a Detector record and, on first demand, loads the lines and
 * zones drawn over its view from the configuration service. The constructor wraps
 * loadVisualMetadataAsync in an AsyncLazy bound to a cancellation token owned by the component,
 * and LoadMetadataAsync awaits it. The loader lists configuration units, keeps the visual elements
 * that are not calibration areas, and passes each property to addLine and addZone. These turn
 * geometry values into LineMetadata and ZoneMetadata using toPoints and toLineDirectionBy. Results
 * collect in concurrent bags and are published as arrays in a finally block, so Lines and Zones
 * hold whatever was gathered even after a failure.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Config;
using Norvivio.Bl.Domain;
using Norvivio.Bl.Events;
using Norvivio.Bl.Primitive;
using Grpc.Core;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts.Domain;
using LineDirection = DRAREREX.BusinessLayer.Contracts.LogicalObjects.LineDirection;
using Color = System.Drawing.Color;
using Point = Norvivio.Bl.Primitive.Point;


namespace DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl
{
    // IDetector
    internal class DetectorsImpl : BaseComponent, IDetector
    {
        /// <summary>
        /// Source record that most properties read from directly.
        /// </summary>
        private readonly Detector _det;
        /// <summary>
        /// Single entry point for metadata loading; LoadMetadataAsync awaits it rather than calling
        /// loadVisualMetadataAsync itself.
        /// </summary>
        private readonly AsyncLazy _initLoadVisualMetadataTask;
        /// <summary>
        /// Starts empty and is swapped for a new array when loading ends, so readers get either the
        /// empty array or the full result.
        /// </summary>
        private LineMetadata[] _lines = Array.Empty<LineMetadata>();
        private ZoneMetadata[] _zones = Array.Empty<ZoneMetadata>();


        public DetectorsImpl(Detector det, IEnumerable<IDetector> children, IRootContainer root)
            : base(det.AccessPoint, root, det.IsActivated, new ComponentIdentity(ComponentType.Detector, det.AccessPoint, det.DisplayId, det.DisplayName))
        {
            // The Detector record and the child detectors are stored as given; no copies are made
            // here.
            _det = det;
            DetectorGroups = det.Groups;
            Detectors = children;
            // CancellationDisposable cancels its token when disposed. Handing it to AddDisposable
            // links the token the loader checks to the component's own disposal.
            CancellationDisposable disposeToken = new CancellationDisposable();
            AddDisposable(disposeToken);
            _initLoadVisualMetadataTask = new AsyncLazy(loadVisualMetadataAsync, disposeToken.Token);
        }

        #region Реализация интерфейса IDetector
        #region Важное перекрытие

        public override ComponentType Type => ComponentType.Detector;

        public string TypeName => _det.Type;

        public string Storyboard => _det.Storyboard;

        /// <summary>
        /// Keeps only events whose type IsOccasionalEvent accepts, and wraps each one with this
        /// component's Name. The sequence is rebuilt on every enumeration.
        /// </summary>
        public IEnumerable<IDetectorEvent> Events => _det.Events
            .Where(ev => DetectorEventImpl.IsOccasionalEvent(ev.EventType)).Select(ev => new DetectorEventImpl(ev, Name));

        public IEnumerable<ISceneDescription> SceneDescriptions => _det.SceneDescriptions
            .Select(sd => new SceneDescriptionImp(sd));
        #endregion

        public IEnumerable<IDetector> Detectors { get; }

        public override bool Enabled => _det.Enabled;

        public bool IsRecordingObjectsTrackingEnabled => _det.IsRecordingObjectsTrackingEnabled;

        public IEnumerable<EDetectorsGroup> DetectorGroups { get; }

        /// <summary>
        /// Callers should await this before reading Lines or Zones; until then both return empty
        /// arrays.
        /// </summary>
        public async Task LoadMetadataAsync()
        {
            await _initLoadVisualMetadataTask;
        }

        /// <summary>
        /// Becomes true on every exit path of the loader, including failure and cancellation, so it
        /// means "attempt finished", not "data found".
        /// </summary>
        public bool IsMetadataLoaded { get; private set; }

        public LineMetadata[] Lines => _lines;

        public ZoneMetadata[] Zones => _zones;

        public bool? IsPrivacyDetectorInfo => _det.IsPrivacyDetectorInfo;
        #endregion

        /// <summary>
        /// Reads units for the federal application name, not for this detector's access point.
        /// Errors are logged per element and per property so that one bad shape does not discard
        /// the rest.
        /// </summary>
        private async Task loadVisualMetadataAsync(CancellationToken token)
        {
            var configurationService = Root.ConfigurationService;
            // Without a configuration service there is nothing to load. The flag is set so the
            // detector counts as loaded with empty Lines and Zones.
            if (configurationService == null)
            {
                IsMetadataLoaded = true;
                return;
            }

            // ConcurrentBag.ToArray does not keep insertion order, so the published arrays need
            // not follow configuration order.
            var lines = new ConcurrentBag<LineMetadata>();
            var zones = new ConcurrentBag<ZoneMetadata>();
            var unitId = QualifyObject.FederalApplicationName;
            try
            {
                Log.Trace("Begin load VisualElement, unitId=" + unitId + ", name=" + DisplayIdWithName);
                var units = await configurationService.ListUnitsAsync(unitId, EUnitDisplayMode.Full).ConfigureAwait(false);
                // Returning here still runs the finally block, which publishes the empty bags and
                // sets the loaded flag.
                if (token.IsCancellationRequested) return;

                var visualElements = units.SelectMany(u => u.Units).Where(configUnit => (UnitType) configUnit.Type == UnitType.VisualElement && !isCalibrationElement(configUnit));
                visualElements.ForEach(elementConfigUnit =>
                {
                    try
                    {
                        var isFilled = elementConfigUnit.GetPropertyValue<bool>(PropertyName.IsFilled);
                        // -1 means no front edge; it is used when the FrontEdgeNumber property is
                        // absent.
                        var frontEdge = elementConfigUnit.Properties.FirstOrDefault(p => (PropertyName) p.Id == PropertyName.FrontEdgeNumber)?.ValueInt32 ?? -1;

                        var primaryColor = ColorHelper.TryParseColor(elementConfigUnit.Traits.FirstOrDefault(t => (PropertyName) t.Id == PropertyName.PrimaryColor)?.ValueString);
                        // addLine and addZone each get their own try, so a shape that fails as a
                        // line can still produce a zone, and the reverse.
                        elementConfigUnit.Properties.ForEach(property =>
                        {
                            try
                            {
                                addLine(property, lines, primaryColor);
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "Load visual lines failed. VisualElement property: " + property.Type + ", visualElement=" + elementConfigUnit.DisplayName + ", configName=" + elementConfigUnit.ConfigName + ", uid=" + elementConfigUnit.Uid);
                            }
                            
                            try
                            {
                                addZone(property, isFilled, frontEdge, zones, primaryColor);
                            }
                            catch (Exception e)
                            {
                                Log.Error(e, "Load visual zone failed. VisualElement property: " + property.Type + ", visualElement=" + elementConfigUnit.DisplayName + ", configName=" + elementConfigUnit.ConfigName + ", uid=" + elementConfigUnit.Uid);
                            }
                        });
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "Load visual failed. VisualElement=" + elementConfigUnit.DisplayName + ", configName=" + elementConfigUnit.ConfigName + ", uid=" + elementConfigUnit.Uid);
                    }
                });
            }
            catch (TaskCanceledException)
            {
                // ignore
            }
            catch (Exception e)
            {
                // A gRPC call cancelled with StatusCode.Cancelled counts as expected, like
                // TaskCanceledException, and is not logged.
                var rpcException = e as RpcException;
                if (rpcException == null || rpcException.StatusCode != StatusCode.Cancelled)
                {
                    Log.Error(e, "Load data failed, unitId=" + unitId + ", name=" + DisplayIdWithName);
                }
            }
            finally
            {
                // Runs after success, error or cancellation, so partial results gathered before a
                // failure are kept.
                IsMetadataLoaded = true;
                _lines = lines.ToArray();
                _zones = zones.ToArray();
                Log.Trace("End load VisualElement, unitId=" + unitId);
            }
        }

        /// <summary>
        /// The else-if chain adds at most one line per property; the first non-null geometry in
        /// this order wins. A ValueLineString property also yields a zone in addZone.
        /// </summary>
        private void addLine(PropertyDescriptor property, ConcurrentBag<LineMetadata> lines, Color primaryColor)
        {
            if (property.ValueLineStringWithNormal != null)
            {
                lines.Add(new LineMetadata(LineType.Linear, toLineDirectionBy(property.ValueLineStringWithNormal.NormalDirection), toPoints(property.ValueLineStringWithNormal.Points), primaryColor));
            }
            else if (property.ValueSimplePolygonWithNormal != null)
            {
                lines.Add(new LineMetadata(LineType.Linear, toLineDirectionBy(property.ValueSimplePolygonWithNormal.NormalDirection), toPoints(property.ValueSimplePolygonWithNormal.Points), primaryColor));
            }
            else if (property.ValueLineSegment != null)
            {
                // A plain segment carries no normal, so it always gets Bidirectional.
                lines.Add(new LineMetadata(LineType.Linear, LineDirection.Bidirectional, toPoints(new[] {property.ValueLineSegment.A, property.ValueLineSegment.B}), primaryColor));
            }
            else if (property.ValueRelatedZones != null)
            {
                // Draws a two-point stroke from the center of the first zone to the center of the
                // second. Its direction comes only from the first zone.
                lines.Add(new LineMetadata(LineType.Stroke, toLineDirectionBy(property.ValueRelatedZones.FirstPolylineZone.Direction), new[]
                {
                    PrimitiveCalculation.GetCenterOfPolygone(toPoints(property.ValueRelatedZones.FirstPolylineZone.Points)),
                    PrimitiveCalculation.GetCenterOfPolygone(toPoints(property.ValueRelatedZones.SecondPolylineZone.Points))
                }, primaryColor));
            }
            else if (property.ValueRectangle != null)
            {
                // The rectangle becomes a closed five-point outline that returns to its start. For
                // X=1, Y=2, width 3, height 4 the points are (1,2), (4,2), (4,6), (1,6), (1,2).
                var rectangle = (RectangleF) property.ValueRectangle;
                lines.Add(new LineMetadata(LineType.Default, LineDirection.Bidirectional, new List<PointF>
                {
                    new PointF(rectangle.X, rectangle.Y),
                    new PointF(rectangle.Right, rectangle.Y),
                    new PointF(rectangle.Right, rectangle.Bottom),
                    new PointF(rectangle.X, rectangle.Bottom),
                    new PointF(rectangle.X, rectangle.Y),
                }, primaryColor));
            }
            else if (property.ValueLineString != null)
            {
                // Метаданные полигона независимо от реального намерения рисуем как полилинию
                lines.Add(new LineMetadata(LineType.Stroke, LineDirection.Any, toPoints(property.ValueLineString.Points), primaryColor));
            }
        }

        /// <summary>
        /// Elements with no properties, or no ElementType value, are not calibration elements and
        /// are kept.
        /// </summary>
        private bool isCalibrationElement(IConfigUnit elementConfigUnit)
        {
            var elementTypeValue = elementConfigUnit.Properties?.FirstOrDefault(p => (PropertyName) p.Id == PropertyName.ElementType)?.ValueString;
            if (elementTypeValue == null)
                return false;

            // The string value is converted to PropertyName before it is compared with the two
            // calibration kinds.
            return (PropertyName) elementTypeValue == PropertyName.CalibrationPolygon
                   || (PropertyName) elementTypeValue == PropertyName.SpeedCalcCalibArea;
        }

        /// <summary>
        /// Only ValueSimplePolygon passes on the element's frontEdge; the other shapes always get
        /// -1. Every zone is labelled with this detector's TypeName.
        /// </summary>
        private void addZone(PropertyDescriptor property, bool isFilled, int frontEdge, ConcurrentBag<ZoneMetadata> zones, Color primaryColor)
        {
            if (property.ValueLineString != null)
            {
                zones.Add(new ZoneMetadata(TypeName, toPoints(property.ValueLineString.Points), isFilled, -1, primaryColor));
            }
            else if (property.ValueSimplePolygon != null)
            {
                zones.Add(new ZoneMetadata(TypeName, toPoints(property.ValueSimplePolygon.Points), isFilled, frontEdge, primaryColor));
            }
            else if (property.ValuePolyline != null)
            {
                zones.Add(new ZoneMetadata(TypeName, toPoints(property.ValuePolyline.Points), isFilled, -1, primaryColor));
            }
            else if (property.ValueRelatedZones != null)
            {
                // Related zones produce two zones, one for each polyline, plus the connecting
                // stroke made in addLine.
                zones.Add(new ZoneMetadata(TypeName, toPoints(property.ValueRelatedZones.FirstPolylineZone.Points), isFilled, -1, primaryColor));
                zones.Add(new ZoneMetadata(TypeName, toPoints(property.ValueRelatedZones.SecondPolylineZone.Points), isFilled, -1, primaryColor));
            }
        }

        /// <summary>
        /// Returns a lazy projection that applies the explicit Point-to-PointF conversion; the
        /// points are converted only when the consumer enumerates them.
        /// </summary>
        private IEnumerable<PointF> toPoints(IEnumerable<Point> nblPoints)
        {
            return nblPoints.Select(p => (PointF) p);
        }

        private DRAREREX.BusinessLayer.Contracts.LogicalObjects.LineDirection toLineDirectionBy(NormalDirection normalDirection)
        {
            // Left (the zero value) is taken as the sign of an unset value, so it is logged but still mapped
            // to LeftToRight.
            if (normalDirection == NormalDirection.Left) Log.Debug("Polyline has uninitialized normalDirection property.");
            // The Both default is replaced for each handled value. Any other value goes to
            // Guard.ThrowValueNotSupported, and an exception from it is caught and logged by the
            // per-property handler in loadVisualMetadataAsync.
            var lineDirection = DRAREREX.BusinessLayer.Contracts.LogicalObjects.LineDirection.Both;
            switch (normalDirection)
            {
                case NormalDirection.Bidirectional:
                    lineDirection = DRAREREX.BusinessLayer.Contracts.LogicalObjects.LineDirection.Both;
                    break;
                case NormalDirection.Left:
                    lineDirection = DRAREREX.BusinessLayer.Contracts.LogicalObjects.LineDirection.LeftToRight;
                    break;
                case NormalDirection.Right:
                    lineDirection = DRAREREX.BusinessLayer.Contracts.LogicalObjects.LineDirection.RightToLeft;
                    break;
                default:
                    Guard.ThrowValueNotSupported(normalDirection, nameof(NormalDirection));
                    break;
            }
            return lineDirection;
        }
    }
}
