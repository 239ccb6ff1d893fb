/*
 * Enum numbering add_item, annulate_check and change_item_price_in_the_document as 0, 1 and 2.
 */
namespace DRAREREX.Intellect.Pos.Types
{
    public enum PosFunctions
    {
        add_item = 0,
        annulate_check = 1,
        change_item_price_in_the_document = 2
    }
}
