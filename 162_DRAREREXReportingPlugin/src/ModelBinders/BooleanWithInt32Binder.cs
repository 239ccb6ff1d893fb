/*
 * Binds a BooleanWithInt32 from two request values, CheckBox and IntValue, read under the model's
 * prefix. BindModel returns null when a non-empty model name has no matching keys. Otherwise it
 * reuses the model already on the binding context or creates one, then fills both properties
 * through the two readers. Each reader finds its key through getValueProviderResult, which tries
 * the prefixed name first and then the bare name when the context allows it.
 */
using System.Web.Mvc;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.DataTypes.Extensions;

namespace DRAREREX.Reporting.Plugin.ModelBinders
{
    public class BooleanWithInt32Binder : IModelBinder
    {
         public const string CHECKBOX_VALUE = "CheckBox";
         public const string INTVALUE_VALUE = "IntValue";

        // -----------------------------------------------------------------------------------------------
        #region IModelBinder

        public object BindModel(ControllerContext controllerContext, ModelBindingContext bindingContext)
        {
            Guard.ArgumentNotNull(bindingContext, "bindingContext");

            if (!string.IsNullOrEmpty(bindingContext.ModelName) && !bindingContext.ValueProvider.ContainsPrefix(bindingContext.ModelName))
            {
                return null;
            }

            // An instance already on the binding context is updated in place rather than replaced.
            var range = bindingContext.Model as BooleanWithInt32 ?? new BooleanWithInt32();

            var checkBox = getNullableBoolValue(CHECKBOX_VALUE, bindingContext);
            var intValue = getNullableIntValue(INTVALUE_VALUE, bindingContext);

            range.CheckBox = checkBox;
            range.IntValue = intValue;
            
            return range;
        }

       #region private

        /// <summary>
        /// A key absent under both the prefixed and bare names yields false rather than null; a
        /// present value's text goes through ConvertToBool.
        /// </summary>
        private bool getNullableBoolValue(string propertyName, ModelBindingContext bindingContext)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return false;
            }

            var valueProviderResult = getValueProviderResult(propertyName, bindingContext);

            if (valueProviderResult == null)
            {
                return false;
            }

            return ((string)valueProviderResult.ConvertTo(typeof(string))).ConvertToBool();
        }

        /// <summary>
        /// As with the boolean reader, an absent key yields 0; present text goes through
        /// ConvertToInt.
        /// </summary>
        private int getNullableIntValue(string propertyName, ModelBindingContext bindingContext)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return 0;
            }

            var valueProviderResult = getValueProviderResult(propertyName, bindingContext);

            if (valueProviderResult == null)
            {
                return 0;
            }

            return ((string) valueProviderResult.ConvertTo(typeof (string))).ConvertToInt();
        }

        private static ValueProviderResult getValueProviderResult(string propertyName, ModelBindingContext bindingContext)
        {
            // With ModelName "Filter" this asks for "Filter.CheckBox". Only if that is missing and
            // FallbackToEmptyPrefix is set does it try plain "CheckBox". An empty ModelName makes
            // the first key ".CheckBox".
            var valueProviderResult = bindingContext.ValueProvider.GetValue(bindingContext.ModelName + "." + propertyName);

            if (valueProviderResult == null && bindingContext.FallbackToEmptyPrefix)
            {
                valueProviderResult = bindingContext.ValueProvider.GetValue(propertyName);
            }

            return valueProviderResult;
        }

       #endregion private

        #endregion IModelBinder
    }
}
