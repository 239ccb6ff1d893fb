namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel
{
    /// <summary>
    /// Tag of a tree node that creates a new object when selected; a disabled one is never selected.
    /// </summary>
    public class TreeCreatorNode
    {
        public bool Enabled { get; set; }
    }
}
