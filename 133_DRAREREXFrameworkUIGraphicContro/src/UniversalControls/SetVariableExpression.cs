using DRAREREX.Framework.BaseUtils;
using Newtonsoft.Json.Linq;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls;

/// <summary>
/// Expression to contain arbitrary value
/// </summary>
///  <remarks>
/// It defines a script context variable.
/// Set command also returns passed value.
///  </remarks>
internal class SetVariableExpression : DependentExpression {
  private readonly Variable _variable;

  /// <summary>
  /// Creates the variable in the JObjectContext.
  /// </summary>
  ///  <remarks>
  /// It throws an exception if the variable already exists in the script context.
  ///  </remarks>
  public SetVariableExpression(JObjectContext context, Newtonsoft.Json.Linq.JProperty property) : base(context, property) {
    // Script variable names must be unique within the context; a second definition throws here.
    Guard.Verify(context.GetVariable(property.Name, false) == null, "Variable already exists: {0}", property.Name);

    // The second call creates the variable, as the preceding check confirmed none exists.
    _variable = context.GetVariable(property.Name, true);
    // Marks the variable as declared by the script rather than created by other code.
    _variable.DefinedInScript = true;
  }

  /// <summary>
  /// Evaluates the expression and sets the value of the corresponding variable in the JObjectContext.
  /// </summary>
  ///  <returns>The evaluated value.</returns>
  public override object Evaluate() {
    var value = Value.Evaluate();
    // Assigning through Value re-evaluates dependent expressions only when the value reference
    // changes.
    _variable.Value = value;
    return value;
  }
}
