using System;
using System.Linq;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using Newtonsoft.Json.Linq;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls {
    /// <summary>
    /// Represents an expression that can be evaluated at runtime.
    /// </summary>
    internal abstract class Expression {
        /// <summary>Evaluates the expression.</summary>
        /// <returns>The result of the expression evaluation.</returns>
        public abstract object Evaluate();
    }

    /// <inheritdoc />
    /// <summary>
    /// Represents a value expression that holds a constant value.
    /// </summary>
    internal class ValueExpression : Expression {
        /// <summary>
        /// Returned as is on every evaluation; the same object instance is handed out each time.
        /// </summary>
        private readonly object _value;

        /// <param name="value">The constant value.</param>
        public ValueExpression(object value) {
            _value = value;
        }

        public override object Evaluate() => _value;
    }

    /// <summary>
    /// Represents an expression that evaluates an array of arguments and returns a JArray.
    /// </summary>
    internal class ArrayExpression : ArgumentsExpression {
        /// <summary>
        /// Evaluates the expression and returns a JArray containing the evaluated arguments.
        /// </summary>
        /// <returns>A JArray containing the evaluated arguments.</returns>
        public override object Evaluate() => new JArray(EvaluatedArguments.ToArray());
    }

    /// <inheritdoc />
    /// <summary>
    /// Represents an expression that evaluates a conditional expression based on the provided arguments.
    /// </summary>
    ///  <remarks>
    /// Arguments are pairs of a condition and a value; the value of the first condition that evaluates to true is returned.
    /// The last argument without a pair is the value returned when no condition is true.
    /// </remarks>
    internal class IfExpression : ArgumentsExpression {
        /// <inheritdoc />
        /// <summary>
        /// Evaluates the conditions in order and returns the value paired with the first true condition,
        /// otherwise the last argument.
        ///  </summary>
        public override object Evaluate() {
            // Walks the condition/value pairs; for 5 arguments the pairs are (0,1) and (2,3) and
            // argument 4 is the fallback.
            int index;
            for (index = 0; index < Arguments.Length / 2; index++) {
                // A condition that does not evaluate to a bool is skipped like a false one, and
                // its value is never evaluated.
                if (Arguments[index * 2].Evaluate() is bool b) {
                    if (b) {
                        return Arguments[index * 2 + 1].Evaluate();
                    }
                }
            }

            // Checked only after no condition matched, so an even argument count goes unnoticed
            // while some condition is true.
            Guard.Verify(Arguments.Length % 2 == 1, $"Even arguments count in 'If' command", Array.Empty<object>());
            // With no arguments at all, Last throws unless the verify above has already stopped
            // execution.
            return Arguments.Last().Evaluate();
        }
    }

    /// <summary>
    /// Evaluates a JoinExpression by concatenating the evaluated arguments.
    /// </summary>
    ///  <remarks>
    /// This class is used to concatenate the evaluated arguments of a JoinExpression.
    /// It provides a way to combine multiple evaluated expressions into a single result.
    ///  </remarks>
    internal class JoinExpression : ArgumentsExpression {
        /// <inheritdoc />
        /// <summary>
        /// Evaluates a JoinExpression by concatenating the evaluated arguments.
        ///  </summary>
        ///  <returns>The concatenated result of the evaluated arguments.</returns>
        public override object Evaluate()
            => string.Concat(EvaluatedArguments);
    }

    /// <summary>
    /// Represents a dependent expression that depends on another expression.
    /// </summary>
    /// <remarks>
    /// This class is used to evaluate an expression that depends on another expression.
    /// It is designed to work in conjunction with the <see cref="JObjectContext" /> class.
    /// </remarks>
    internal abstract class DependentExpression : Expression {
        /// <summary>
        /// Represents a dependent expression that depends on another expression.
        /// </summary>
        /// <remarks>
        /// This class is used to evaluate an expression that depends on another expression.
        /// It is designed to work in conjunction with the <see cref="JObjectContext" /> class.
        /// </remarks>
        /// <param name="context">The JObject context containing the expression.</param>
        /// <param name="property">The JSON property containing the expression value.</param>
        public DependentExpression(JObjectContext context, Newtonsoft.Json.Linq.JProperty property) {
            // Context is assigned before the value is parsed because the parse receives this
            // instance and may read it.
            Context = context;
            // The parsed value is required; a property whose value yields no expression fails
            // construction here.
            Value = Guard.ArgumentNotNull<Expression>(Expressions.GetValue(property.Value, this), "Value");
        }

        /// <summary>
        /// The context the expression belongs to.
        /// </summary>
        public JObjectContext? Context { get; }

        /// <summary>
        /// Set once in the constructor and evaluated by each subclass in its own way.
        /// </summary>
        protected readonly Expression Value;
    }
}
