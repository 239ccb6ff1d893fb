/*
 * A grid page: page count, current page number, total records and the rows.
 */
using System.Collections.Generic;

namespace DRAREREX.Reporting.CommonPlugin.Code
{
    public class JqPage
    {
        public int total;
        public int page;
        public int records;
        public List<Node> rows;
    }
}
