/*
 * Creates alert preview fillers that all share the one monitor model proxy given at construction,
 * each bound to the camera passed per call.
 */
namespace DRAREREX.System.Video.Controllers.Monitor
{
	using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
	using DRAREREX.Framework.BaseUtils;
	using DRAREREX.System.Video.Contracts.Controllers.Monitor;
	using DRAREREX.System.Video.Contracts.Model;

	public class AlertPreviewFillerBuilder : IAlertPreviewFillerBuilder
	{
		private readonly IVideoMonitorModelProxy _videoMonitorModel;

		public AlertPreviewFillerBuilder(IVideoMonitorModelProxy videoMonitorModel)
		{
			_videoMonitorModel = Guard.ArgumentNotNull(videoMonitorModel, nameof(videoMonitorModel));
		}

		/// <summary>
		/// Every call returns a separate filler with its own viewport state.
		/// </summary>
		public IAlertPreviewFiller CreateAlertPreviewFiller(ICameraAdapter cameraAdapter)
		{
			return new AlertPreviewFiller(_videoMonitorModel, cameraAdapter);
		}
	}
}
