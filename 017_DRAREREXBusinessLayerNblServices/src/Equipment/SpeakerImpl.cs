/*
 * Exposes a speaker as ISpeaker. It reports busy while its externally set IsBroadcasting flag is
 * true. It sends microphone audio to the speaker by passing its qualified sink endpoint name, with
 * the device id and sensitivity, to the root's audio grab call, and returns whatever disposable
 * that call gives.
 */
using System;
using Norvivio.Bl.Domain;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;

namespace DRAREREX.BusinessLayer.NblServices.Equipment
{
    internal class SpeakerImpl : BaseEquipmentComponent, ISpeaker
    {
        public event EventHandler DisplayNameChanged;

        private readonly Speaker _sp;

        public SpeakerImpl(Speaker sp, IRootContainer root, string parentComponentName) :
            base(sp.AccessPoint, root, sp.IsActivated, new ComponentIdentity(ComponentType.Speaker, sp.AccessPoint, sp.DisplayId, sp.DisplayName), parentComponentName)
        {
            _sp = sp;
        }

        public override ComponentType Type => ComponentType.Speaker;
        public bool IsBroadcasting { get; set; }

        public bool IsBusy => IsBroadcasting;

        public override bool Enabled => _sp.Enabled;

        /// <summary>
        /// The qualified name is rebuilt from the access point on every read.
        /// </summary>
        public string SinkEndpoint => Root.Qualify(_sp.AccessPoint).ToString();

        public IDisposable GrabAudioFromMicrophone(int deviceId, int sensitivity)
        {
            return Root.Root.GrabAudioFromMicrophone(SinkEndpoint, deviceId, sensitivity);
        }
    }
}
