/*
 * Marker interface; each operator casts it to the context type it needs.
 */
namespace WixBuilderT4Lib.Logic
{
    public interface ILogicContext
    {
    }
}
