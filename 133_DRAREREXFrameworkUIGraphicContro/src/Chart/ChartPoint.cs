namespace DRAREREX.Framework.UI.GraphicControls.Chart
{
    using global::System;

    using DRAREREX.Framework.UI.Contracts.GraphicControls.Chart;

    /// <summary>
    /// A single chart point: a moment in time and a record count that may be null.
    /// </summary>
    public class ChartPoint : IChartPoint
    {
        public ChartPoint(DateTime time, int? count)
        {
            Time = time;
            // A null Count is kept as given, separately from a count of zero.
            Count = count;
        }

        /// <summary>
        /// Получить время точки.
        /// </summary>
        /// <value>
        /// <see cref="DateTime"/> - время точки на графике.
        /// </value>
        public DateTime Time { get; private set; }

        /// <summary>
        /// Получить количество записей для точки.
        /// </summary>
        /// <value>
        /// <see cref="Int32"/> - количество записей.
        /// </value>
        public int? Count { get; private set; }
    }
}
