/*
 * Declares read access to an entered product id and whether one exists.
 */
namespace DRAREREX.Application.LicenseTool.Pages.Controls
{
    internal interface IProductIdInput
    {
        bool ProductIdExists { get; }
        string ProductId { get; }
    }
}
