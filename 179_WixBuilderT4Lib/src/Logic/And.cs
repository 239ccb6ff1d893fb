using System.Linq;

namespace WixBuilderT4Lib.Logic
{
    /// <summary>
    /// True when every operand is true; with no operands it is true.
    /// </summary>
    public class And : LogicOperator
    {
        public And(params LogicOperator[] operands)
        {
            Operands = operands;
        }

        public override LogicOperator[] Operands { get; }

        public override bool Calc(ILogicContext logicContext)
        {
            return Operands.All(o => o.Calc(logicContext));
        }
    }
}
