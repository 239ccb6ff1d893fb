namespace WixBuilderT4Lib.Logic
{
    /// <summary>
    /// Node of a condition tree (see LogicOperatorFactory); Calc evaluates it against a context.
    /// </summary>
    public abstract class LogicOperator
    {
        public abstract LogicOperator[] Operands { get; }

        public abstract bool Calc(ILogicContext logicContext);
    }
}
