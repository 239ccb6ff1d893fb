/*
 * Holds the user management grid's data as a single string.
 */
namespace DRAREREX.Reporting.Common.ViewModels
{
    public class ManageUsersGrid
    {
        public string Data { get; set; }
    }
}
