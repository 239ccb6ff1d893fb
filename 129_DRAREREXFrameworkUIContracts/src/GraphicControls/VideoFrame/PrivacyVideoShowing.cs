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
    };
}
