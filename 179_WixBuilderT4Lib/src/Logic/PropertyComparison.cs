/*
 * Comparison kinds for PStr: Eq keeps the equality result and NotEq negates it.
 */
namespace WixBuilderT4Lib.Logic
{
    public enum PropertyComparison
    {
        Eq,
        NotEq,
    }
}
