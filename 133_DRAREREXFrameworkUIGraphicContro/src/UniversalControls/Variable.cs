using System.Collections.Generic;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls;

/// <summary>
/// Represents a variable that can be used in base context or control expression.
/// </summary>
public class Variable {
    /// <summary>Name of the variable that holds the controls.</summary>
    public const string CONTROL = "Control";

    /// <summary>
    /// Nullable; a variable may exist with no value.
    /// </summary>
    private object? _value;

    /// <summary>
    /// Whether the variable was declared in the Script section.
    /// </summary>
    public bool DefinedInScript;

    /// <summary>
    /// Expressions re-evaluated whenever the value changes; each one appears at most once.
    /// </summary>
    private readonly List<DependentExpression> _dependentExpressions = new List<DependentExpression>();

    /// <summary>
    /// Initializes a new instance of the <see cref="Variable" /> class.
    /// </summary>
    public Variable(string name, object? value = null) {
        Name = name;
        // Goes through SetValue, but no dependents are registered yet so nothing is re-evaluated.
        Value = value;
    }

    /// <summary>
    /// Gets the name of the variable.
    /// </summary>
    public string Name { get; }

    /// <summary>
    /// Gets or sets the value of the variable.
    /// </summary>
    public object? Value {
        get => _value;
        set => SetValue(value, false);
    }

    /// <summary>
    /// Sets the value of the variable, and optionally forces an update of dependent expressions.
    /// </summary>
    ///  <remarks>
    /// Dependent expressions are re-evaluated when the value of the variable changes or an update is forced.
    ///  </remarks>
    public void SetValue(object? value, bool forceUpdate) {
        // Compares references, not contents, so a new boxed number or string with the same content
        // still counts as a change.
        if (forceUpdate || _value != value) {
            _value = value;
            // Dependents run synchronously in the order they were linked; one that sets this
            // variable again re-enters this method.
            _dependentExpressions.ForEach(expr => expr.Evaluate());
        }
    }

    /// <summary>
    /// Links the variable to a dependent expression.
    /// </summary>
    /// <param name="expression">The dependent expression to link to.</param>
    ///  <remarks>
    /// This is an internal method that is used to link the variable to a dependent expression.
    /// It ensures that the variable is only added to the list of dependent expressions once.
    ///  </remarks>
    internal void UseBy(DependentExpression expression) {
        // Prevents the same expression from being evaluated more than once per change.
        if (!_dependentExpressions.Contains(expression)) {
            _dependentExpressions.Add(expression);
        }
    }
}
