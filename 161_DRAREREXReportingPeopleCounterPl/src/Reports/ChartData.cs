/*
 * Holds one chart bitmap for the template's Charts data band.
 */
using System.Drawing;

namespace DRAREREX.Reporting.PeopleCounterPlugin.Reports
{
    public class ChartData
    {
        public Bitmap ChartImage { get; set; }
    }
}
