/*
 * Base for property predicates. Calc accepts only a PLogicContext, passes it to DoCalc, and throws
 * for any other context. Predicates are leaves with no operands.
 */
using System;


namespace WixBuilderT4Lib.Logic
{
    public abstract class P : LogicOperator
    {
        protected P(string propName)
        {
            PropertyName = propName;
        }

        public string PropertyName { get; }
        public override LogicOperator[] Operands => new LogicOperator[0];

        public override bool Calc(ILogicContext logicContext)
        {
            PLogicContext pLogicContext = logicContext as PLogicContext;

            if (pLogicContext == null)
                throw new Exception($"Wrong logicContext='{logicContext}'");

            return DoCalc(pLogicContext);
        }

        protected abstract bool DoCalc(PLogicContext pLogicContext);
    }
}
