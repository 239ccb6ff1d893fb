/*
 * Identifies a check by its integer id, POS id string, function number and date.
 */
using System;

namespace DRAREREX.Intellect.Pos.Data
{
    public class CheckInfo
    {
        public int CheckId { get; set; }
        public string PosId { get; set; }
        public int FunctionNumber { get; set; }
        public DateTime Date { get; set; }
    }
}
