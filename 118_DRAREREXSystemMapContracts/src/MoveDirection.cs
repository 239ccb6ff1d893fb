/*
 * Internal two-value direction whose underlying values are Up = 0, Down = 1.
 */
namespace DRAREREX.System.Map.Contracts
{
    internal enum MoveDirection
    {
        Up,
        Down
    }
}
