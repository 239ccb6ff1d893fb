/*
 * Product name and code with a non-nullable total price.
 */
namespace DRAREREX.Intellect.Pos.Models
{
    public class Product
    {
        public string Name {get; set;}
        public string Code { get; set; }
        public double TotalPrice { get; set; }
    }
}
