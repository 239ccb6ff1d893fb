/*
 * Carries one string value, Data, that other code sets and reads.
 */
namespace DRAREREX.Reporting.Pos.ViewModels
{
    public class ManageUsersGrid
    {
        public string Data { get; set; }
    }
}
