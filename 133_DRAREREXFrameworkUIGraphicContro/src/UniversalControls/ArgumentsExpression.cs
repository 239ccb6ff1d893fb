using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls;

/// <summary>
/// Represents an expression that works on a list of argument expressions (written from its callers,
/// ArrayExpression, IfExpression and JoinExpression).
/// </summary>
internal abstract class ArgumentsExpression : Expression {
    /// <summary>
    /// The argument expressions, in script order; set by <see cref="Expressions" /> when the command is parsed.
    /// </summary>
    public Expression[] Arguments { get; set; }

    /// <summary>
    /// The arguments evaluated in order; each enumeration evaluates them again.
    /// </summary>
    protected IEnumerable<object> EvaluatedArguments => Arguments.Select(argument => argument.Evaluate());
}
