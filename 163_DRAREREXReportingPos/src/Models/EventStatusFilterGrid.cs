/*
 * Wraps one settable string, Data, and has no other members or behavior.
 */
namespace DRAREREX.Reporting.Pos.Models
{
    public class EventStatusFilterGrid
    {
        public string Data { get; set; }

    }
}
