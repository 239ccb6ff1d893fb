namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    using global::System.Linq;

    /// <summary>
    /// Action data of the old format: words separated by '|', the role name last (read by
    /// MacroTreeTransformer.GuiActionDataParser).
    /// </summary>
    public class LineDelimitedGuiActionRuleData
    {
        public LineDelimitedGuiActionRuleData(string data)
        {
            Words = data.Split('|');
            RoleName = Words.Length > 1 ? Words.Last() : string.Empty;
        }

        public string[] Words { get; }

        public string RoleName { get; }
    }
}
