
/*
 * Maps an original function number to a replacement number, with a translation key and a function
 * name.
 */
namespace DRAREREX.Intellect.Pos.Contracts
{
    public interface IFunctionReplacement
    {
        int ReplacementFunctionNumber { get; }
        int OriginalFunctionNumber { get; }
        string TranslationKey { get; }
        string FunctionName { get; }
        
    }
}
