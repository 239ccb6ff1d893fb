/*
 * Four sides with values 0 to 3, in order left, front, right, back.
 */
namespace DRAREREX.BusinessLayer.Contracts
{
    public enum Side
    {
        Left,
        Front,
        Right,
        Back
    }
}
