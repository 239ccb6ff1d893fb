namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams
{

    /// <summary>
    /// Browser engine for web boards; only CEF is current.
    /// </summary>
    public enum WebEngine
    {
        /// <summary>
        /// Value 0 is kept for stored settings.
        /// </summary>
        [System.Obsolete("DotNet is deprecated, please use CEF instead.")]
        DotNet = 0,
        /// <summary>
        /// Preferred engine.
        /// </summary>
        CEF,
        /// <summary>
        /// Retained so older settings still parse.
        /// </summary>
        [System.Obsolete("Gecko is deprecated, please use CEF instead.")]
        Gecko,
        Edge,
        Unspecified,
        // The name the web board editor and builder use (034 WebBoardEditor, 128 WebBoardBuilder) for the engine
        // a board gets when none is stored, as 131's WebBoardParams picks it
        Default = Edge,
        // older contract's name, for its callers (053 WebBrowserCreator)
        WEBKIT = 5
    }

    /// <summary>
    /// Represents parameters for web board instance.
    /// </summary>
    public interface IWebBoardParams : IBoardParams
    {
        /// <summary>
        /// Page loaded in the board.
        /// </summary>
        string UrlAddress { get; }
        /// <summary>
        /// Engine that renders the page.
        /// </summary>
        WebEngine Engine { get; }
        /// <summary>
        /// Path of a script used with the page.
        /// </summary>
        string ScriptPath { get; }
    }
}
