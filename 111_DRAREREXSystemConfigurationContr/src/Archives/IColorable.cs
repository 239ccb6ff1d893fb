using global::System.Drawing;

namespace DRAREREX.System.Configuration.Controllers.Archives
{
    /// <summary>
    /// An archive node with the colour the timeline shows it in (ArchiveColorValidator keeps the colours apart).
    /// </summary>
    public interface IColorable
    {
        Color Color { get; }
    }
}
