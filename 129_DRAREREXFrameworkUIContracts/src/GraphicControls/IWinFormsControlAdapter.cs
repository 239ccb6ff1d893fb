using DRAREREX.Framework.UI.Contracts.WinFormsControls;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls
{
    /// <summary>
    /// This is defining methods that all graphic controls adapting winforms controls must implement
    /// This is a generial adapter abstraction.
    /// </summary>
    public interface IWinFormsControlAdapter<out T> : IGraphicControl
        where T : class, IWinFormsControl
    {
        /// <summary>
        /// the wrapped control
        /// </summary>
        T Adaptee { get; }
    }
}
