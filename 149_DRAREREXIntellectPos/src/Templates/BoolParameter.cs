/*
 * An InputParameter subtype that adds nothing of its own.
 */
namespace DRAREREX.Intellect.Pos.Templates
{
    class BoolParameter : InputParameter
    {
    }
}
