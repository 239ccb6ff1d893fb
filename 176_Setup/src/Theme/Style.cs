using System.Drawing;

namespace Setup.Theme
{
    /// <summary>
    /// The colours the wizard pages take from the current style (StyleFactory makes the light and the dark one).
    /// </summary>
    public interface IStyle
    {
        Color TitleForeColor { get; }
    }

    public class Style : IStyle
    {
        public Color TitleForeColor { get; set; }
    }
}
