/*
 * Play control widget contract. Behaviour is swapped by passing a state from BehaviourStateFactory
 * to SetState. PlaySpeed comes from PlaySpeedValueList and is stepped by IncreaseSpeed and
 * DecreaseSpeed. Frame and fragment stepping is requested through events.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl
{
    public interface IPlayControl : IWidget
    {
        IBehaviourStateFactory BehaviourStateFactory { get; }
        void SetState(IPlayControlState state);

        PlaySpeed PlaySpeed { get; set; }
        bool CanDrag { set; }
        IList<PlaySpeed> PlaySpeedValueList { get; }
        event EventHandler PlaySpeedChanging;
        event EventHandler NextFrameRequested;
        event EventHandler NextFragmentRequested;
        event EventHandler PreviousFrameRequested;
        event EventHandler PreviousFragmentRequested;

        void IncreaseSpeed();
        void DecreaseSpeed();
        void Pause();
        
        void UpdatePlayControls(bool isMultiCameraArchive);
    }
}
