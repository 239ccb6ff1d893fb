using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
    /// <summary>
    /// A microphone of the devices tree (MicrophoneConfigurableObject); declared nowhere, written from
    /// MicrophoneController, which shows and keeps its sound state.
    /// </summary>
    public interface IMicrophoneConfigurableObject : IConfigurableObject
    {
        bool IsSoundActive { get; set; }
    }
}
