namespace WixBuilderT4Lib.Logic
{
    public class Not : LogicOperator
    {
        public Not(LogicOperator operand)
        {
            Operands = new[] { operand };
        }

        public override LogicOperator[] Operands { get; }

        public override bool Calc(ILogicContext logicContext)
        {
            return !Operands[0].Calc(logicContext);
        }
    }
}
