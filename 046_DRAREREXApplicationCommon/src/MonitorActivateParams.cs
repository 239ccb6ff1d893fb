/*
 * Carries an identifier plus settable activate and topmost flags.
 */
namespace DRAREREX.Application.Common
{
    public class MonitorActivateParams
    {
        public string Id { get; set; }
        public bool Activate { get; set; }
        public bool TopMost { get; set; }
    }
}
