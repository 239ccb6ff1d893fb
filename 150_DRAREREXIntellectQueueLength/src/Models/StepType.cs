/*
 * Enumerates step time units; Empty is zero, so it is the default value.
 */
namespace DRAREREX.Intellect.QueueLength.Models
{
    public enum StepType
    {
        Empty = 0,
        Second = 1,
        Minute = 2,
        Hour = 3,
        Day = 4
    }
}
