/*
 * Builds the overlay metadata that archive video shows for a camera: rectangles from a detector
 * event, and the lines, zones and source names of the camera's detectors. Event rectangles come
 * from the alert's DetectorEvent details. Line and zone data comes from the camera's detector
 * tree. Any detector whose metadata is not loaded yet is loaded on a background task, and the
 * metadata is filled only after that task ends, so callers can get back a cleared object that is
 * filled later. Every public entry point clears the target metadata first, so each call replaces
 * what an earlier call wrote.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.OpenGL.Model;

namespace DRAREREX.System.Video.OpenGL.Archive
{
    public class DetectorMetadataBuilder
    {
        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<DetectorMetadataBuilder>();

        /// <summary>
        /// The mask sequence is copied into a new list, so the metadata keeps no link to the
        /// caller's collection; a null mask makes ToList throw.
        /// </summary>
        public static IVideoDataMetadata CreateVideoDataMetadataAsync(
            ICameraAdapter camera,
            RectangleF area,
            IEnumerable<PointF[]> mask)
        {
            return new VideoDataMetadata(camera)
                   {
                       ExportArea = area,
                       ExportMaskCollection = mask.ToList()
                   };
        }

        /// <summary>
        /// Builds new metadata that holds only the event's rectangles, with no line, zone or source
        /// data.
        /// </summary>
        public static IVideoDataMetadata CreateMetadataForEvents(
            ICameraAdapter camera,
            DetectorEventArgs detectorEventArgs)
        {
            var result = new VideoDataMetadata(camera);
            FillMetadataForEvents(result, detectorEventArgs);
            return result;
        }

        /// <summary>
        /// Writes the alert's event rectangles first, then starts filling detector data for the
        /// camera; an empty or camera-less adapter stops after the rectangles.
        /// </summary>
        public static void ExecuteFillInDetectorAlertMetadata(
            IVideoDataMetadata metadata,
            ICameraAdapter camera,
            IAlert alert)
        {
            metadata.Clear();

            // With a null alert this falls back to the camera zone's alerts, so camera must be
            // non-null in that case.
            var args = getEventArgs(camera, alert);
            if (args != null)
            {
                // This must come before the detector fill, because FillMetadataForEvents clears
                // the metadata itself and would wipe lines, zones and sources written earlier.
                FillMetadataForEvents(metadata, args);
            }

            var cameraAdapter = camera;
            if (cameraAdapter?.Camera == null || cameraAdapter.IsEmpty)
            {
                return;
            }

            var detectorToLoad = new List<IDetector>();

            if (args != null)
            {
                // Only the detector named by the event is loaded; if no detector has that name the
                // list stays empty and Sources ends up empty.
                var d = cameraAdapter.Camera.Detectors.Traverse()
                                     .FirstOrDefault(o => o.Name == args.Detector);
                if (d != null)
                {
                    detectorToLoad.Add(d);
                }
            }
            else
            {
                detectorToLoad = cameraAdapter.Camera.Detectors.Traverse().ToList();
            }

            // No tracks and no type name are passed, so no detector is selected: this loads
            // metadata and sets Sources, and the line and zone collections end up empty.
            fillInDetectorMetadata(cameraAdapter.Name, metadata, detectorToLoad);
        }

        /// <summary>
        /// Uses the camera's top-level detectors; the fill step flattens them with Traverse and
        /// filters them by tracks and detectorTypeName.
        /// </summary>
        public static void ExecuteFillInDetectorEventMetadata(
            IVideoDataMetadata metadata,
            ICameraAdapter cameraAdapter,
            string[] tracks = null,
            string detectorTypeName = "")
        {
            metadata.Clear();

            if (cameraAdapter?.Camera == null || cameraAdapter.IsEmpty)
            {
                return;
            }
            var trackers = cameraAdapter.Camera.Detectors.ToList();

            fillInDetectorMetadata(cameraAdapter.Name, metadata, trackers, tracks, detectorTypeName);
        }

        /// <summary>
        /// Splits the detectors into the full set used for Sources and a selected subset whose
        /// lines and zones are copied. It loads missing metadata before copying anything, and the
        /// copy is asynchronous whenever anything needs loading.
        /// </summary>
        private static void fillInDetectorMetadata(
            string cameraName,
            IVideoDataMetadata metadata,
            IEnumerable<IDetector> cameraDetectors,
            string[] tracks = null,
            string detectorTypeName = "")
        {
            var detectors = cameraDetectors.Traverse().ToArray();

            // Selection rules: if both filters are empty nothing is selected. A null tracks array
            // lets every name pass, and so does a list holding the ALL marker entry. A non-null
            // empty array with a type name matches nothing. Example: tracks null and type "X"
            // selects every detector whose TypeName is "X".
            var metadataDetectors = detectorTypeName.IsNullOrEmpty() &&
                                    tracks.IsNullOrEmpty()
                ? new List<IDetector>()
                : detectors.Traverse()
                           .Where(d =>
                                      (tracks == null || 
                                       tracks.Contains("ALL[F961063C-F12D-4637-95AF-DE2DD60994C9]") || 
                                       tracks.Contains(d.Name)) &&
                                      (detectorTypeName.IsNullOrEmpty() || d.TypeName == detectorTypeName))
                           .ToList();

            try
            {
                // Only detectors that report unloaded metadata are loaded, so repeated calls do
                // not reload detectors that are already loaded.
                var toLoad = detectors.Where(d => !d.IsMetadataLoaded)
                                      .ToArray();
                if (toLoad.Any())
                {
                    // Loads run one after another on a thread-pool task. A failure is logged for
                    // that detector only, and the loop moves on to the next one.
                    CallHelper.AddTaskExceptionLogging(
                        Task.Run(async () =>
                                 {
                                     foreach (var detector in toLoad)
                                     {
                                         try
                                         {
                                             await detector.LoadMetadataAsync()
                                                           .ConfigureAwait(false);
                                         }
                                         catch (Exception e)
                                         {
                                             Log.Error(
                                                 e,
                                                 $"Failed to load metadata for detector={detector.Name}, camera={cameraName}");
                                         }
                                     }
                                 })
                            .ContinueWith(
                                 task =>
                                 {
                                     // Per-detector errors are caught inside the loop, so this
                                     // only sees exceptions thrown outside it; in that case the
                                     // metadata is left cleared.
                                     if (task.Exception != null)
                                     {
                                         Log.Error(
                                             task.Exception,
                                             $"Fill detectors metadata failed for camera={cameraName}");
                                         return;
                                     }

                                     // Runs only after every load attempt has finished, so the
                                     // caller has usually returned before the collections are set.
                                     fillMetadata(
                                         metadata,
                                         detectors,
                                         metadataDetectors);
                                 }));
                }
                else
                {
                    fillMetadata(metadata, detectors, metadataDetectors);
                }
            }
            catch (Exception e)
            {
                // Catches errors thrown while the work is being set up or during a synchronous
                // fill; errors from the background task are handled in the continuation.
                Log.Error(
                    e,
                    $"Fill detectors metadata failed for camera={cameraName}");
            }
        }

        /// <summary>
        /// Only detectors that report loaded metadata at this point contribute, so a detector whose
        /// load failed is left out of every collection.
        /// </summary>
        private static void fillMetadata(
            IVideoDataMetadata metadata,
            IDetector[] detectors,
            List<IDetector> metadataDetectors)
        {
            List<LineMetadata> lines = new List<LineMetadata>();
            List<ZoneMetadata> zones = new List<ZoneMetadata>();
            List<string> sources = new List<string>();

            detectors.Where(d => d.IsMetadataLoaded)
                     .ForEach(d =>
                              {
                                  // A source name is recorded for any loaded detector with lines
                                  // or zones, even when it is not selected.
                                  if (!d.Lines.IsNullOrEmpty() || !d.Zones.IsNullOrEmpty())
                                  {
                                      sources.Add(d.Name);
                                  }

                                  // Membership uses List.Contains, so the detector must be the
                                  // same object, or an equal one, as the one put into the
                                  // selection.
                                  if (!metadataDetectors.Contains(d))
                                  {
                                      return;
                                  }

                                  d.Lines?.ForEach(l => lines.Add(l));
                                  d.Zones?.ForEach(z => zones.Add(z));
                              });
            // Each collection is replaced with a new list, never merged with earlier contents.
            metadata.DetectorLineCollection = lines.ToList();
            metadata.DetectorZoneCollection = zones.ToList();
            metadata.Sources = sources.ToList();
        }

        /// <summary>
        /// Clears first, so a null event leaves the metadata empty instead of keeping old
        /// rectangles.
        /// </summary>
        public static void FillMetadataForEvents(IVideoDataMetadata metadata, DetectorEventArgs detectorEventArgs)
        {
            metadata.Clear();

            if (detectorEventArgs == null)
            {
                return;
            }

            metadata.DetectorRectangleCollection = getRectanglesByDetails(detectorEventArgs);
        }

        /// <summary>
        /// Looks only at the camera zone's alerts (current user first, then another user); with no
        /// such alert the metadata stays cleared.
        /// </summary>
        public static void FillMetadataForEvents(IVideoDataMetadata metadata, ICameraAdapter camera)
        {
            metadata.Clear();

            var args = getEventArgs(camera, null);
            if (args == null)
            {
                return;
            }

            FillMetadataForEvents(metadata, args);
        }

        /// <summary>
        /// Turns event details into rectangles. Rectangle details and the first plate hypothesis of
        /// auto-recognition details produce entries; every other detail type is skipped.
        /// </summary>
        private static ICollection<RectangleMetadata> getRectanglesByDetails(DetectorEventArgs eventArgs)
        {
            if (eventArgs.Details.IsNullOrEmpty())
            {
                return new List<RectangleMetadata>();
            }

            var result = new List<RectangleMetadata>();

            // One flag covers the whole event: if any detail is a face result and the user may not
            // see faces, every rectangle from this event carries the flag.
            bool isFaceRecognitionResult = eventArgs.Details.Any(d => d is FaceRecognitionResult)
                                           && !SecurityPermissionChecker.CheckAccessAllowShowFaces();

            foreach (var detail in eventArgs.Details)
            {
                if (detail is DetectorEventRectangle t)
                {
                    // Edges become origin plus size: Left 10, Top 20, Right 50, Bottom 80 gives x
                    // 10, y 20, width 40, height 60.
                    var rect = new RectangleF((float)t.Left, (float)t.Top, (float)(t.Right - t.Left), (float)(t.Bottom - t.Top));
                    result.Add(
                        new RectangleMetadata(
                            rect,
                            isFaceRecognitionResult,
                            eventArgs));
                }
                else if 
                    (detail is EAutoRecognition recognition 
                    && recognition != null
                    && recognition.Hypotheses.FirstOrDefault() is var item
                    && item != null
                    && item.PlateRectangle is var rectangle
                    && rectangle != null)
                {
                    // Only the first hypothesis is used; a recognition with no hypotheses or no
                    // plate rectangle adds nothing.
                    result.Add(
                        new RectangleMetadata(
                            (RectangleF)rectangle, 
                            isFaceRecognitionResult, 
                            eventArgs));
                }
            }

            return result;
        }

        /// <summary>
        /// Alert priority is the passed alert, then the zone's alert processed by the current user,
        /// then one processed by another user; camera.Zone is read only when alert is null.
        /// </summary>
        private static DetectorEventArgs getEventArgs(ICameraAdapter camera, IAlert alert)
        {
            var camAlert = alert ?? camera.Zone.ProcessedByCurrentUserAlert ??
                                camera.Zone.ProcessedByAnotherUserAlert;
            if (camAlert == null)
            {
                return null;
            }

            return camAlert.DetectorEvent;
        }
    }
}
