using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;

namespace DRAREREX.System.Video.Contracts.Model.AsyncProcessor
{
    /// <summary>
    /// The paged history searches of each detector kind, as their processors and the track-data parts that
    /// query them name them.
    /// </summary>
    public interface IBarcodeAsyncProcessor : IPagingSupportAsyncProcessor<BarcodeQueryParams, IBarcodeRequest, IDetectorSystemEvent> { }

    public interface IBlipAsyncProcessor : IPagingSupportAsyncProcessor<BlipQueryParams, IBlipRequest, BlipInfo> { }

    public interface IFaceAsyncProcessor : IPagingSupportAsyncProcessor<FaceQueryParams, IFaceRequest, FaceDetectedInfo> { }

    public interface IFaceContactAsyncProcessor : IPagingSupportAsyncProcessor<FaceQueryParams, IFaceRequest, IDetectorSystemEvent> { }

    public interface IPARAsyncProcessor : IPagingSupportAsyncProcessor<PARQueryParams, IPARRequest, IDetectorSystemEvent> { }

    public interface ITamperingAsyncProcessor : IPagingSupportAsyncProcessor<TamperingQueryParams, ITamperingRequest, IDetectorSystemEvent> { }

    public interface ITemperatureAsyncProcessor : IPagingSupportAsyncProcessor<TemperatureQueryParams, ITemperatureRequest, IDetectorSystemEvent> { }

    public interface IVehicleAsyncProcessor : IPagingSupportAsyncProcessor<VehicleQueryParams, IVehicleRequest, IDetectorSystemEvent> { }
}
