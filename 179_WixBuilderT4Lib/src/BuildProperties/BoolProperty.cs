/*
 * Holds a build property whose text must be "true" or "false" in any letter case, and exposes it
 * as a bool. The bool constructor passes lowercase text to the base class. BoolValue and
 * TestStrValue both parse through StrToBool, which throws an exception naming the property for any
 * other text, including null.
 */
namespace WixBuilderT4Lib.BuildProperties
{
    public class BoolProperty : Property
    {
        public BoolProperty(string propertyName, bool value) : this(propertyName, value ? "true" : "false")
        {
        }

        public BoolProperty(string propertyName, string boolValueStr) : base(propertyName, boolValueStr)
        {
        }

        protected override AllowedStrValue[] AllowedStrValues => AllowedStrValuesPrivateStatic;

        public bool BoolValue => StrToBool(StrValue);

        public override bool TestStrValue(string value)
        {
            var boolValue = StrToBool(value);
            // Compares by parsed value, so "TRUE" matches a stored "true"; unparsable input throws
            // instead of returning false.
            return boolValue == BoolValue;
        }


        private bool StrToBool(string str)
        {
            bool r;

            var isTrue = "true".Equals(str, System.StringComparison.OrdinalIgnoreCase);
            var isFalse = "false".Equals(str, System.StringComparison.OrdinalIgnoreCase);

            if (!isTrue && !isFalse)
                throw new System.Exception("Wrong boolean value '" + str + "' related to the '" + PropertyName + "'");
            else
                r = isTrue;
            return r;
        }

        static readonly AllowedStrValue[] AllowedStrValuesPrivateStatic = new[]
        {
            new AllowedStrValue { StrValue = "true", Comparison = System.StringComparison.OrdinalIgnoreCase },
            new AllowedStrValue { StrValue = "false", Comparison = System.StringComparison.OrdinalIgnoreCase },
        };
    }
}
