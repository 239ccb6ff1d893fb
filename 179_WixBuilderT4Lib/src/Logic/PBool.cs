/*
 * Predicate that is true when the named property is a BoolProperty whose value is true;
 * PLogicContext throws for other property types.
 */
namespace WixBuilderT4Lib.Logic
{
    public class PBool : P
    {
        public static P FromString(string operandsStr)
        {
            // The whole operand string becomes the property name, so this never returns null.
            return new PBool(operandsStr);
        }
        public PBool(string propName)
            : base(propName)
        {
        }

        protected override bool DoCalc(PLogicContext pLogicContext)
        {
            return pLogicContext.TestPropertyValue(PropertyName, true);
        }
    }
}
