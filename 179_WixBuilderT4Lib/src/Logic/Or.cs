using System.Linq;

namespace WixBuilderT4Lib.Logic
{
    /// <summary>
    /// True when at least one operand is true.
    /// </summary>
    public class Or : LogicOperator
    {
        public Or(params LogicOperator[] operands)
        {
            Operands = operands;
        }

        public override LogicOperator[] Operands { get; }

        public override bool Calc(ILogicContext logicContext)
        {
            return Operands.Any(o => o.Calc(logicContext));
        }
    }
}
