namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame
{
    public enum PrivacyVideoShowing
    {
        /// <summary>
        /// Окно не отображается вовсе
        /// </summary>
        Hide,
        /// <summary>
        /// Окно отображается, но его содержимое заменяется чёрными прямоугольниками в ROIs
        /// </summary>
        Blackout,
        /// <summary>
        /// Полное отображение содержимого окна без изменений
        /// </summary>
        Show,
        // The camera thumbnail's names (133 CameraThumbnail): privacy video shown on the user's command, or never.
        OnlyByUserCommand = Show,
        Forbidden = Hide,
        // The configuration preview's name (111 PreviewController): privacy regions blacked out.
        Default = Blackout,
        // The video channel's names (133 VideoChannelView, AlertButtonVisibilityController): privacy video
        // shown to a user with the right, hidden from others.
        ShowAlways = Show,
        Public = Show,
        ShowNever = Hide,
        // The message board's names (034 MessageBoard): privacy video allowed in full, or not shown, as Forbidden.
        Allow = Show,
        NotAllow = Hide,
        // The video frame renderer's names (003 VideoFrameRenderer, VideoFrameDetectorTrackingDrawer): privacy regions
        // masked, or shown in full.
        Masked = Blackout,
        BeMasked = Blackout,
        Full = Show,
        NoPrivacyVideo = Hide,
        // older contract's names, for their callers (003 DetectorObjectDrawer): every masked cell blurred, or the
        // objects no tracker follows blurred too
        AllBlurringEnabled = 3,
        UntrackedObjectsBlurringEnabled = 4,
        // The text event source's names (111 TextEventSourceController): privacy video shown on the user's command,
        // as OnlyByUserCommand, or never
        SwitchedOff = Show,
        NotAllowed = Hide,
        // The telemetry tab's names (111 SelectedTelemetryController): privacy video shown without its masks, or not
        WithoutDrawing = Show,
        Hidden = Hide,
    };
}
