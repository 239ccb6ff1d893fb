/*
 * Event detail holding vehicle recognition results: class, colour, brand, model, headlight status
 * and speed, each typed by nested types of DetectorEvent.AutoRecognitionResultEx. The constructor
 * sets all six values once and the properties are get-only, so they cannot be reassigned after
 * construction.
 */
using Norvivio.Bl.Events;
using garvito.ngp.BusinessLayer.DetectorEventDetails;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects.DetectorEventDetails
{
    public class EVehicleInfo : Detail
    {
        public DetectorEvent.Types.AutoRecognitionResultEx.Types.VehicleClass VehicleClass { get; }

        public DetectorEvent.Types.AutoRecognitionResultEx.Types.VehicleColor VehicleColor { get; }

        public DetectorEvent.Types.AutoRecognitionResultEx.Types.VehicleBrand VehicleBrand { get; }

        public DetectorEvent.Types.AutoRecognitionResultEx.Types.VehicleModel VehicleModel { get; }

        public DetectorEvent.Types.AutoRecognitionResultEx.Types.HeadlightsStatus HeadlightsStatus { get; }

        public DetectorEvent.Types.AutoRecognitionResultEx.Types.VehicleSpeed VehicleSpeed { get; }

        /// <summary>
        /// Arguments map one to one onto the properties in the same order; none is checked or
        /// converted before it is stored.
        /// </summary>
        public EVehicleInfo(
            DetectorEvent.Types.AutoRecognitionResultEx.Types.VehicleClass vehicleClass,
            DetectorEvent.Types.AutoRecognitionResultEx.Types.VehicleColor vehicleColor,
            DetectorEvent.Types.AutoRecognitionResultEx.Types.VehicleBrand vehicleBrand,
            DetectorEvent.Types.AutoRecognitionResultEx.Types.VehicleModel vehicleModel,
            DetectorEvent.Types.AutoRecognitionResultEx.Types.HeadlightsStatus headlightsStatus,
            DetectorEvent.Types.AutoRecognitionResultEx.Types.VehicleSpeed vehicleSpeed)
        {
            this.VehicleClass = vehicleClass;
            this.VehicleColor = vehicleColor;
            this.VehicleBrand = vehicleBrand;
            this.VehicleModel = vehicleModel;
            this.HeadlightsStatus = headlightsStatus;
            this.VehicleSpeed = vehicleSpeed;
        }
    }
}
