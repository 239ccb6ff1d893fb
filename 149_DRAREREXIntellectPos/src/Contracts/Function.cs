/*
 * Pairs a function number with its name, exposed as an IFunction.
 */
namespace DRAREREX.Intellect.Pos.Contracts
{
    public class Function : IFunction
    {
        public int FunctionNumber { get; set; }

        public string FunctionName { get; set; }
    }
}
