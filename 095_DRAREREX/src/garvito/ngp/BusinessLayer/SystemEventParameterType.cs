namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// Key of a parameter of a system journal message (ISystemMessage.EventParameters). The
    /// journal texts name their placeholders after these names.
    /// </summary>
    public enum SystemEventParameterType
    {
        Object,
        Camera,
        IpDevice,
        TargetDevice,
        Detector,
        DetectorEngine,
        DetectorIndex,
        Archive,
        AlertState,
        Comment,
        BeginDate,
        Recipient,
        Resolution,
        MessageType,
        MimeType,
    }
}
