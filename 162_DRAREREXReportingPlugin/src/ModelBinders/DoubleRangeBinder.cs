/*
 * Binds a DoubleRange from the StartValue and EndValue request values under the model's prefix,
 * with the same steps as the Boolean-with-integer binder. It returns null when a named prefix has
 * no keys, reuses or creates the model, then reads each bound through the prefixed-then-bare
 * lookup in getValueProviderResult.
 */
using System.Web.Mvc;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.DataTypes.Extensions;

namespace DRAREREX.Reporting.Plugin.ModelBinders
{
    public class DoubleRangeBinder : IModelBinder
    {
        public const string START_VALUE = "StartValue";
        public const string END_VALUE = "EndValue";

        // -----------------------------------------------------------------------------------------------
        #region IModelBinder

        public object BindModel(ControllerContext controllerContext, ModelBindingContext bindingContext)
        {
            Guard.ArgumentNotNull(bindingContext, "bindingContext");

            // With a non-empty ModelName and no keys under it, the result is null rather than a
            // zero range. An empty ModelName skips this check entirely.
            if (!string.IsNullOrEmpty(bindingContext.ModelName) && !bindingContext.ValueProvider.ContainsPrefix(bindingContext.ModelName))
            {
                return null;
            }

            var range = bindingContext.Model as DoubleRange ?? new DoubleRange();

            var start = getNullableValue(START_VALUE, bindingContext);
            var end = getNullableValue(END_VALUE, bindingContext);
            

            range.StartValue = start;
            range.EndValue = end;
            
            return range;
        }

        /// <summary>
        /// A missing key gives 0, so a range with no posted end reads as ending at 0. A present
        /// key's text is converted by ConvertToDouble.
        /// </summary>
        private double getNullableValue(string propertyName, ModelBindingContext bindingContext)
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

            return ((string)valueProviderResult.ConvertTo(typeof(string))).ConvertToDouble();
        }


        private static ValueProviderResult getValueProviderResult(string propertyName, ModelBindingContext bindingContext)
        {
            // For ModelName "Range" this reads "Range.StartValue", then "StartValue" when the
            // first is absent and FallbackToEmptyPrefix is true.
            var valueProviderResult = bindingContext.ValueProvider.GetValue(bindingContext.ModelName + "." + propertyName);

            if (valueProviderResult == null && bindingContext.FallbackToEmptyPrefix)
            {
                valueProviderResult = bindingContext.ValueProvider.GetValue(propertyName);
            }

            return valueProviderResult;
        }

        #endregion IModelBinder
    }
}
