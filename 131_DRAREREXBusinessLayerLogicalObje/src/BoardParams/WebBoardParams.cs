/*
 * Holds a web board's settings: a URL, a script path and a rendering engine. Unlike most board
 * params here, equality also compares the URL, script path and engine.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using Newtonsoft.Json;

namespace DRAREREX.BusinessLayer.LogicalObjects.BoardParams
{
    [Serializable]
    public class WebBoardParams : BoardParams, IWebBoardParams
    {
        public string UrlAddress { get; private set; }
        public WebEngine Engine { get; private set; }

        public string ScriptPath { get; private set; }

        public override BoardType BoardType => BoardType.Web;

        public WebBoardParams()
            : this(false, string.Empty, string.Empty, WebEngine.Edge, string.Empty)
        { }

        [JsonConstructor]
        public WebBoardParams(bool hidePanel, string name, string urlAddress, WebEngine engine, string scriptPath)
        {
            HidePanel = hidePanel;
            Name = name;
            UrlAddress = urlAddress;
            // Replaces Unspecified with Edge, so the stored engine is never Unspecified. A board
            // given Unspecified therefore equals one given Edge explicitly.
            Engine = engine == WebEngine.Unspecified ? WebEngine.Edge : engine;
            ScriptPath = scriptPath;
        }

        public override bool Equals(IBoardParams other)
        {
            if (!(other is IWebBoardParams otherParams))
                return false;

            return otherParams.Name == Name && otherParams.UrlAddress == UrlAddress && otherParams.BoardType == BoardType && otherParams.ScriptPath == ScriptPath && otherParams.Engine == Engine;
        }
    }
}
