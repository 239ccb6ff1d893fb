namespace DRAREREX.Framework.UI.WinFormControls
{
    /// <summary>
    /// Window style values that the forms of this part add in CreateParams.
    /// </summary>
    internal static class UiHelper
    {
        /// <summary>
        /// Extended window style: the window and all its children are painted bottom to top in one
        /// double-buffered pass.
        /// </summary>
        public const int WS_EX_COMPOSITED = 0x02000000;
    }
}
