namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog
{
    /// <summary>
    /// An audio input device listed by AudioParametersEditor; the default one is drawn in bold.
    /// </summary>
    public interface IAudioDevice
    {
        int Id { get; }

        bool IsDefault { get; }
    }
}
