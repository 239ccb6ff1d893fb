using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Intellect.TrafficDetectorDataSource.Contract;
using DRAREREX.Intellect.TrafficDetectorDataSource.Data;

namespace DRAREREX.Intellect.TrafficDetectorDataSource
{
    public partial class Storage
    {
        /// <summary>
        /// Plates read by the given recognizers between dateFrom and dateTo (both included) with a
        /// validity of at least the given one, whose number contains findNumber (every number when
        /// it is empty), oldest first.
        /// </summary>
        public IEnumerable<RecognizersReportResult> GetNumbers(List<string> detectorsId, int validity, string findNumber, DateTime dateFrom, DateTime dateTo)
        {
            List<Guid> detectorGuids = detectorsId.Select(id => new Guid(id)).ToList();
            string number = findNumber ?? string.Empty;

            using (var db = new LprexContext(_LprexDBConnectionString))
            {
                db.Database.CommandTimeout = _commandTimeout;
                var rows = (from plateNumber in db.Plate_Numbers
                            join frame in db.Frames on plateNumber.frame_id equals frame.frame_id
                            join detector in db.Detectors on frame.detector_id equals detector.detector_id
                            join plate in db.Plates on plateNumber.plates_id equals plate.pk
                            join numberRow in db.Numbers on plate.number_id equals numberRow.number_id
                            where detectorGuids.Contains(detector.detector_id)
                                  && (plateNumber.validity ?? 0) >= validity
                                  && numberRow.text.Contains(number)
                                  && frame.time >= dateFrom && frame.time <= dateTo
                            orderby frame.time
                            select new
                            {
                                numberRow.text,
                                plateNumber.validity,
                                frame.time,
                                frame.frame_id,
                                detector.detector_id,
                                detector.name,
                                detector.camera_id
                            }).ToList();

                return rows.Select(r => new RecognizersReportResult
                {
                    Number = r.text,
                    Validity = r.validity ?? 0,
                    Date = r.time.ToString("G"),
                    FrameId = r.frame_id.ToString(),
                    Detector = r.detector_id.ToString(),
                    DetectorNname = r.name,
                    CameraId = r.camera_id.HasValue ? r.camera_id.Value.ToString() : string.Empty,
                    Fraction = r.time.Millisecond
                }).ToList();
            }
        }
    }
}
