/*
 * Holds one chart sample (a time, an optional count and a text) and gives it value equality over
 * time and count only, with a matching hash and equality operators.
 */
using System;

using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Chart
{
    public class ChartPoint : IEquatable<ChartPoint>
    {
        public ChartPoint(DateTime time, int? count, string text)
        {
            Time = time;
            Count = count;
            Text = text;
        }


        public DateTime Time { get; private set; }

        public int? Count { get; private set; }

        public string Text { get; private set; }

        public bool Equals(ChartPoint other)
        {
            // Text is left out, so two points that differ only in text are equal. A null count
            // equals only another null count.
            return other != null && Time == other.Time && Count == other.Count;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            ChartPoint otherChartPoint;
            return obj.TryCast(out otherChartPoint) && Equals(otherChartPoint);
        }

        public override int GetHashCode()
        {
            return HashCodeUtility.GetHashForObjects(Time, Count);
        }

        public static bool operator !=(ChartPoint first, ChartPoint second)
        {
            // The two-argument Equals is the static object.Equals: it checks reference identity
            // and nulls before calling the override, so comparing two null points gives true
            // without recursing.
            return !Equals(first, second);
        }

        public static bool operator ==(ChartPoint first, ChartPoint second)
        {
            return Equals(first, second);
        }
    }
}
