/*
 * One product line of a check: name, article, optional count, price and total, plus its check
 * number and function number.
 */
namespace DRAREREX.Intellect.Pos.Contracts
{
    public class CheckProductInfo
    {
        public string Name { get; set; }

        public string Article { get; set; }

        public double? Count { get; set; }

        public double? Price { get; set; }

        public double? TotalPrice { get; set; }

        public string CheckNumber { get; set; }

        public int FunctionNumber { get; set; }
    }
}
