/*
 * Lays out the children of a given container; implementations are disposable.
 */
namespace DRAREREX.Framework.UI.Contracts.LayoutManager
{
    public interface IControlLayoutManager : System.IDisposable
    {
        void LayoutContainer(ILayoutableContainer container);
    }
}
