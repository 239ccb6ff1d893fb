using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls;

/// <summary>
/// Turns script JSON into expressions (written from its callers, JObjectContext and DependentExpression).
/// </summary>
/// <example>
/// "Width": 500, "Size": [500, 300], "Visible": {"Set": true}
/// "Var": {"Title": {"Join": ["Camera ", {"Get": "Number"}]}}
/// "Text": {"If": [{"Get": "Alarm"}, "Alarm", {"Get": "Title"}]}
/// </example>
internal static class Expressions {
    /// <summary>
    /// A JSON object holds one command: its name picks the expression, its value holds the arguments.
    /// An unknown command throws KeyNotFoundException, which WidgetParser catches and logs.
    /// </summary>
    static readonly Dictionary<string, Func<JToken, DependentExpression, Expression>> commands = new Dictionary<string, Func<JToken, DependentExpression, Expression>>() {
            { "Set",  GetValue },
            { "Get",  (value, dependent) => new VariableExpression(dependent, value.ToObject<string>()) },
            { "If",   GetArguments<IfExpression> },
            { "Join", GetArguments<JoinExpression> },
        };

    /// <summary>
    /// Parses a script value; variables it reads re-evaluate the dependent expression when they change.
    /// </summary>
    public static Expression GetValue(JToken token, DependentExpression dependent) {
        if (token is JObject command) {
            var property = command.Properties().Single();
            return commands[property.Name](property.Value, dependent);
        }

        if (token is JArray) {
            return GetArguments<ArrayExpression>(token, dependent);
        }

        // JSON integers come as long; a value that fits is an int, the type of the widgets' sizes.
        var value = ((JValue)token).Value;
        return new ValueExpression(value is long number && number >= int.MinValue && number <= int.MaxValue ? (int)number : value);
    }

    /// <summary>
    /// Defines the script variables: "Var": {"Name": value, ...}.
    /// </summary>
    public static void SetVariable(JToken value, JObjectContext context) {
        foreach (var property in ((JObject)value).Properties()) {
            new SetVariableExpression(context, property).Evaluate();
        }
    }

    /// <summary>
    /// Sets a widget property to the value, or attaches the value to a widget event of that name.
    /// </summary>
    public static void SetProperty(JProperty property, JObjectContext context) {
        var type = context.Widget?.GetType();
        var propertyInfo = type?.GetProperty(property.Name);
        if (propertyInfo != null) {
            new PropertyExpression(context, property, propertyInfo).Evaluate();
        }
        else {
            new EventExpression(context, property, type?.GetEvent(property.Name));
        }
    }

    static Expression GetArguments<T>(JToken value, DependentExpression dependent) where T : ArgumentsExpression, new()
        => new T { Arguments = ((JArray)value).Select(token => GetValue(token, dependent)).ToArray() };
}

/// <summary>
/// Reads a context variable: {"Get": "Name"}. A variable the script does not define is created empty and
/// set from outside (an external variable).
/// </summary>
internal class VariableExpression : Expression {
    private readonly Variable _variable;

    public VariableExpression(DependentExpression dependent, string name) {
        _variable = dependent.Context.GetVariable(name, true);
        _variable.UseBy(dependent);
    }

    public override object Evaluate() => _variable.Value;
}
