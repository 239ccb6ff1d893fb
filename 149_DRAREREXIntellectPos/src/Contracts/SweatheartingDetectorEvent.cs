/*
 * Detector event tied to a camera GUID, with alarm start and finish times and a free string
 * param0. AlaramSettings and DetectedObjects use lowercase member names and hold a status plus
 * labelled, scored detections, each with its own alarm start and finish.
 */
using System;

namespace DRAREREX.Intellect.Pos.Contracts
{
    public class SweatheartingDetectorEvent
    {
        public Guid Id { get; set; } 
        public DateTime TimeStamp { get; set; } 
        public string CameraGUID { get; set; } 
        public DateTime AlarmStartTime { get; set; } 
        public DateTime AlarmFinishTime { get; set; } 
        public string param0 { get; set; } 
    }

    public class AlaramSettings
    {
        public string status { get; set; }
        public DetectedObjects[] detectedObjects { get; set; }
    }

    public class DetectedObjects
    {
        public string label { get; set; }
        public double score { get; set; }
        public DateTime alarmStartTime { get; set; }
        public DateTime alarmFinishTime { get; set; }
    }
}
