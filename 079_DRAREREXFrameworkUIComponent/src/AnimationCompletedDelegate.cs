/*
 * Callback signature that reports whether an animation ended successfully.
 */
namespace DRAREREX.Framework.UI.Component
{
    public delegate void AnimationCompletedDelegate(bool completedSuccessfully);
}
