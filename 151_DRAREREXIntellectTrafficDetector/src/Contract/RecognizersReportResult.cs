/*
 * Carries one plate recognition row as plain strings and integers. Date is text rather than a
 * DateTime, so this type does no date parsing or conversion.
 */
namespace DRAREREX.Intellect.TrafficDetectorDataSource.Contract
{
    public class RecognizersReportResult
    {
        public string Number { get; set; }
        public int Validity { get; set; }
        public string Date { get; set; }
        public string FrameId { get; set; }
        public string Detector { get; set; }
        public string DetectorNname { get; set; }
        public string CameraId { get; set; }
        public int Fraction { get; set; }
    }
}
