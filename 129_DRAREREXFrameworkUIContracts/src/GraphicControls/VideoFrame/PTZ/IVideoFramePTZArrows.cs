/*
 * Widget contract for animated arrows: an animation frame string, start and stop calls, and a Show
 * taking start and cycling flags with a float; isCycled defaults to true.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.PTZ
{
    public interface IVideoFramePTZArrows : IWidget
    {
        string AnimationFrames { set; get; }

        void StartAnimation(bool isCycled=true);

        void StopAnimation();

        void Show(bool startAnimation, bool animationCycled, float value);
    }
}
