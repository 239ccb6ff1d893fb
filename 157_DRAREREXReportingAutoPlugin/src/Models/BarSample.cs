/*
 * A chart bar data point: an identifier with its numeric value.
 */
namespace DRAREREX.Reporting.AutoPlugin.Models
{
    using System;

    public class BarSample
    {
        public String Id;
        public double Value;
    }
}
