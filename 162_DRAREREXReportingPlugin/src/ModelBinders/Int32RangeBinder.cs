/*
 * Binds an Int32Range from the request values named after the model's StartValue and EndValue
 * properties. If the binding context already holds a model, that object is reused; otherwise a new
 * one is created. BindModel returns null when a model name is set but no value carries that
 * prefix. Otherwise getNullableValue reads each property, trying the prefixed key first and then
 * the bare property name when the context allows an empty prefix. A value that cannot be found
 * becomes 0.
 */
using System.Web.Mvc;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.DataTypes.Extensions;

namespace DRAREREX.Reporting.Plugin.ModelBinders
{
    public class Int32RangeBinder : IModelBinder
    {
        public const string START_VALUE = "StartValue";
        public const string END_VALUE = "EndValue";
        public object BindModel(ControllerContext controllerContext,
                                           ModelBindingContext bindingContext)
        {
            Guard.ArgumentNotNull(bindingContext, "bindingContext");

            // When a named model has no matching values, the result is null rather than an empty
            // range, so absent form fields leave the property unbound.
            if (!string.IsNullOrEmpty(bindingContext.ModelName) && !bindingContext.ValueProvider.ContainsPrefix(bindingContext.ModelName))
            {
                return null;
            }

            var int32range = bindingContext.Model as Int32Range ?? new Int32Range();

            var startValue = getNullableValue(START_VALUE, bindingContext);
            var endValue = getNullableValue(END_VALUE, bindingContext);

            int32range.StartValue = startValue;
            int32range.EndValue = endValue;

            return int32range;
        }

        private int getNullableValue(string propertyName, ModelBindingContext bindingContext)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return 0;
            }

            // Example: model name "Filter" and property "StartValue" give the key
            // "Filter.StartValue". With an empty model name the key is ".StartValue", so only the
            // fallback lookup can match.
            var key = bindingContext.ModelName + "." + propertyName;
            var pVal = bindingContext.ValueProvider.GetValue(key);
            if (pVal == null && bindingContext.FallbackToEmptyPrefix)
            {
                pVal = bindingContext.ValueProvider.GetValue(propertyName);
            }

            if (pVal == null)
            {
                return 0;
            }

            // The raw value is first converted to a string and then parsed by ConvertToInt.
            return ((string)pVal.ConvertTo(typeof(string))).ConvertToInt();
        }
    }
}
