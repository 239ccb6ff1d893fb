/*
 * Leaf operator that is true when its named feature is marked installed in an FLogicContext; any
 * other context type throws.
 */
using System;

namespace WixBuilderT4Lib.Logic
{
    public class F : LogicOperator
    {
        public F(string featureName)
        {
            FeatureName = featureName;
        }

        public string FeatureName { get; }
        public override LogicOperator[] Operands => new LogicOperator[0];

        public override bool Calc(ILogicContext logicContext)
        {
            // The cast yields null for other context types, which is reported with the context in
            // the message.
            FLogicContext fLogicContext = logicContext as FLogicContext;

            if (fLogicContext == null)
                throw new Exception($"Wrong logicContext='{logicContext}'");

            return fLogicContext.TestFeatureInstalling(FeatureName);
        }
    }
}
