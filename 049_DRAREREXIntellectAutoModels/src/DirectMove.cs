/*
 * Five named integer constants, each value set explicitly; Unset is 0, which is the enum's default
 * value.
 */
namespace DRAREREX.Intellect.Auto.Models
{
    public enum DirectMove
    {
        BeforeCamera = 2,
        AfterCamera = 1,
        Left = 4,
        Right = 3,
        Unset = 0,
    }
}
