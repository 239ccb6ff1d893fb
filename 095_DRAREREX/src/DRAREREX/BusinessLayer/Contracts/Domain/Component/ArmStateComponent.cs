/*
 * Holds one access point's camera arm state in a BehaviorSubject, so State returns the latest
 * value and each StateChanged subscriber first receives the current state and then every later
 * Update.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Norvivio.Bl.Events;

namespace DRAREREX.BusinessLayer.Contracts.Domain.Component
{
    public class ArmStateComponent
    {
        /// <summary>
        /// The initial CsDisarm is replaced by the constructor's Update before the object is
        /// returned, so subscribers never see it unless it is also the passed state.
        /// </summary>
        private readonly BehaviorSubject<CameraArmStateEvent.Types.ECameraArmState> _component =
                                            new BehaviorSubject<CameraArmStateEvent.Types.ECameraArmState>(CameraArmStateEvent.Types.ECameraArmState.CsDisarm);

        public ArmStateComponent(string accessPoint, bool armed)
        {
            AccessPoint = accessPoint;
            // True maps to CsArm; false maps to CsDisarm.
            Update(armed ? CameraArmStateEvent.Types.ECameraArmState.CsArm : CameraArmStateEvent.Types.ECameraArmState.CsDisarm);
        }

        public ArmStateComponent(string accessPoint, CameraArmStateEvent.Types.ECameraArmState state)
        {
            AccessPoint = accessPoint;
            Update(state);
        }

        public IObservable<CameraArmStateEvent.Types.ECameraArmState> StateChanged => _component;
        public string AccessPoint { get; }
        public CameraArmStateEvent.Types.ECameraArmState State => _component.Value;

        /// <summary>
        /// Pushes the state even when it equals the current one, so subscribers can receive
        /// repeated values.
        /// </summary>
        public void Update(CameraArmStateEvent.Types.ECameraArmState state)
        {
            _component.OnNext(state);
        }
    }
}
