namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog
{
    /// <summary>
    /// State of the domain's binding to the cloud, as ObvetixCloudSetingsEditor shows it and asks to
    /// change it. The second names are those 111's ObvetixCloudSettingsConfigurableObject gives the same states.
    /// </summary>
    public enum EObvetixCloudStatus
    {
        UNKNOWN,
        CONNECTED,
        DISCONNECTED,
        CONNECT_REQUESTED,
        DISCONNECT_REQUESTED,
        CONFIGURATION_ERROR,
        CONNECTION_ERROR,
        FAILED,

        Bound = CONNECTED,
        NotBound = DISCONNECTED,
        Binding = CONNECT_REQUESTED,
        UnBinding = DISCONNECT_REQUESTED,
        InvalidToken = CONFIGURATION_ERROR,
        InternalError = CONNECTION_ERROR,
        Error = FAILED,
    }
}
