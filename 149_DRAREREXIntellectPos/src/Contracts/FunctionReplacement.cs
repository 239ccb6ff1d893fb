/*
 * Maps an original function number to a replacement number, carrying a translation key and a name.
 */
namespace DRAREREX.Intellect.Pos.Contracts
{
    public class FunctionReplacement : IFunctionReplacement
    {
        public int ReplacementFunctionNumber { get; set; }

        public int OriginalFunctionNumber { get; set; }

        public string TranslationKey { get; set; }

        public string FunctionName { get; set; }
    }
}
