namespace DRAREREX.Reporting.Plugin.Templating
{
    /// <summary>
    /// Shows a text from the view data (for example the description of the chosen filter).
    /// </summary>
    public class TextViewAttribute : PropertyEditorAttribute
    {
        public TextViewAttribute()
            : base("TextView")
        {
        }
    }
}
