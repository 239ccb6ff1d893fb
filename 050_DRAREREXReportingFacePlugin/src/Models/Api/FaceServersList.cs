/*
 * Wraps the array of face servers returned to API callers.
 */
namespace DRAREREX.Reporting.FacePlugin.Models.Api
{
    public class FaceServersList
    {
        public Server[] Servers { get; set; }
    }
}
