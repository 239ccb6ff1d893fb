/*
 * Holds a single string Data value and nothing else.
 */
namespace DRAREREX.Reporting.AccessManager.ViewModels
{
    public class ManageUsersGrid
    {
        public string Data { get; set; }
    }
}
