/*
 * Chart point made of a time and a nullable count, so a point can carry no count.
 */
using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Chart
{
    public interface IChartPoint
    {
        DateTime Time { get; }

        int? Count { get; }
    }
}
