namespace DRAREREX.System.MomentQuest.Model.QueryBuilders.Basic.QueryConditionFormatters
{
    using global::System.Collections.Generic;
    using global::System.Drawing;
    using global::System.Globalization;
    using global::System.Linq;
    using DRAREREX.System.MomentQuest.Contract.Criterion;
    using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

    /// <summary>
    /// Formatter of one parameter. A missing or disabled parameter takes no part in the query.
    /// Numbers are written with a dot, whatever the culture.
    /// </summary>
    internal abstract class BaseQueryConditionFormatter<T> : IMqQueryConditionFormatter where T : SerializableParameter
    {
        protected readonly T Parameter;

        protected BaseQueryConditionFormatter(T parameter)
        {
            Parameter = parameter;
        }

        public virtual bool IsActivated => Parameter != null && Parameter.Enabled;

        public abstract string GetConditionText();

        public virtual string GetConditionForDefinitionsSection()
        {
            return string.Empty;
        }

        protected static string Format(double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        protected static string Format(float value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// "x1, y1, x2, y2, ..." in the order given.
        /// </summary>
        protected static string FormatPoints(IEnumerable<PointF> points)
        {
            return string.Join(", ", points.Select(p => Format(p.X) + ", " + Format(p.Y)).ToArray());
        }
    }
}
