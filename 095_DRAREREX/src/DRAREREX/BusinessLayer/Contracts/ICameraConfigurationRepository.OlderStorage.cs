using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.BusinessLayer.Contracts
{
	/// <summary>
	/// The older camera storage's members (111's video-buffer, panomorph and alternative-view pages of a camera): a
	/// camera's settings by its adapter, once its domain's camera storage is there.
	/// </summary>
	public partial interface ICameraConfigurationRepository
	{
		/// <summary>
		/// Whether the camera storage of the domain is loaded.
		/// </summary>
		bool WaitCameraStorageInitialize(string domain);

		IVideoBufferSettings GetVideoBufferSettings(ICameraAdapter camera);
		void SetVideoBufferSettings(ICameraAdapter camera, IVideoBufferSettings settings);

		IImmervisionPanomorphSettings GetPanomorphSettings(ICameraAdapter camera);
		void SetPanomorphSettings(ICameraAdapter camera, IImmervisionPanomorphSettings settings);

		IAlternativeViewSettings GetAlternativeViewSettings(ICameraAdapter camera);
		void SetAlternativeViewSettings(ICameraAdapter camera, IAlternativeViewSettings settings);
	}
}
