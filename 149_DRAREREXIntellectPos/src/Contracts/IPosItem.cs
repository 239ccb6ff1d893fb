/*
 * Read-only item with code, name, nullable price, barcode and an int selected field.
 */
namespace DRAREREX.Intellect.Pos.Contracts
{
    public interface IPosItem
    {
        string item_code { get; }
        string item_name { get; }
        double? item_price { get; }
        string item_barcode { get; }
        int selected { get; }
    }
}
