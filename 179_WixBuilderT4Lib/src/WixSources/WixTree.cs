/*
 * Covariant contracts for items ordered by a tree path, with cloning to root or parent, and for
 * their descriptors.
 */
namespace WixBuilderT4Lib.WixSources
{
    public interface INewItemDescriptor<out T> where T : IWixTreeOrderableItem<T>
    {
        T Create();
    }

    public interface IWixTreeOrderableItem<out T> where T : IWixTreeOrderableItem<T>
    {
        string TreeOrderPath { get; }

        T CloneToTreeOrderRoot();
        T CloneToTreeOrderParent();
    }
}
