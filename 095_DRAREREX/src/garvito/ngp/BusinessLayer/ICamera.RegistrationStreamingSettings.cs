using Drarerex.Ngp.BusinessLayer.Configuration;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// The settings of the stream the camera records from (the archives tab's older binding node shows them read-only).
    /// </summary>
    public partial interface ICamera
    {
        ISettings RegistrationStreamingSettings { get; }
    }
}
