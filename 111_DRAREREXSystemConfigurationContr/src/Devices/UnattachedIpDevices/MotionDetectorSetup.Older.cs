using System;
using System.Linq;
using Norvivio.Bl.Logic;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.System.Configuration.Controllers.Devices.UnattachedIpDevices
{
	/// <summary>
	/// The set-up as the older batch command (111 BatchMotionDetectorSetupCommand) drives it: it asks for the macro
	/// with no detector or camera, which the set-up then looks up in the detector's domain, and tells the result as
	/// OnComplete.
	/// </summary>
	public partial class MotionDetectorSetup
	{
		public MacroConfig CreateMotionDetectorMacro()
		{
			var root = ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection.GetRoot(_detectorUnit.Domain);
			var cameraAdapter = CallHelper.RunSynchronously(() => root.DomainComponentCollections.GetCameraAdaptersAsync(new[] { CameraName }))
				.FirstOrDefault(camera => camera.Name == CameraName);
			var detector = cameraAdapter?.Camera.Detectors.Traverse().FirstOrDefault(d => d.Name == DetectorName);
			if (detector == null)
				throw new InvalidOperationException($"Detector {DetectorName} not found.");

			return CreateMotionDetectorMacro(detector, cameraAdapter);
		}

		public void OnComplete(bool success)
		{
			SetResult(success);
		}
	}
}
