using System.Drawing;
using System.Reflection;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using Newtonsoft.Json.Linq;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls;

/// <summary>
/// Expression to set property value
/// </summary>
/// <remarks>
/// This expression checks if the evaluated value has the type of the target property (a two-element array is converted to a <see cref="Size" /> for size properties). If the types match, the property value is set. In any case the expression returns the evaluated value.
/// </remarks>
/// <example>
/// "Visible": { "Set": true}
///   - set property value
/// "Width": 500 is equivalent to "Width": {"Set": 500}
/// </example>
internal class PropertyExpression : DependentExpression {
    private readonly PropertyInfo _property;

    /// <inheritdoc />
    /// <example>
    /// Here's an example of how to use the `PropertyExpression` constructor:
    /// <code>
    /// // Assuming 'context' and 'property' are valid JSON objects
    /// var propertyExpression = new PropertyExpression(context, property, propertyInfo);
    /// </code>
    /// </example>
    /// <param name="context">The JSON object context.</param>
    /// <param name="property">The JSON property.</param>
    /// <param name="propertyInfo">The reflection property info.</param>
    public PropertyExpression(JObjectContext context, Newtonsoft.Json.Linq.JProperty property, PropertyInfo propertyInfo) : base(context, property) {
      // Only checks that the widget exists; the property is later set on that same widget.
      Guard.ArgumentNotNull<UniversalWidget>(context.Widget, "Target");
      _property = Guard.ArgumentNotNull<PropertyInfo>(propertyInfo, "Property");
    }

    /// <inheritdoc />
    public override object Evaluate() {
      var value = Value.Evaluate();
      // A JSON pair such as [500, 300] becomes Size(500, 300); an array with fewer than two items
      // throws.
      if (_property.PropertyType == typeof(Size) && value is JArray array) {
        value = new Size(array[0].ToObject<int>(), array[1].ToObject<int>());
      }

      // Requires an exact type match, so a value of a derived or convertible type, or null, is not
      // assigned.
      if (value?.GetType() == _property.PropertyType) {
        _property.SetValue(Context.Widget, value, null);
      }

      // The value is returned whether or not it was assigned, so callers cannot tell if the
      // property changed.
      return value;
    }
}
