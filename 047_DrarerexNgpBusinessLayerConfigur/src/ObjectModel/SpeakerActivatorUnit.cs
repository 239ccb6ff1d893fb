/*
 * Presents a speaker and its player application unit as a single item that can be switched on and
 * off, with localized attributes for property editing.
 */
using Drarerex.Ngp.BusinessLayer.Configuration.Parser;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    public class SpeakerActivatorUnit
    {
        private SpeakerUnit _speaker;
        private NgpApplicationUnit _player;

        public SpeakerActivatorUnit(SpeakerUnit speaker, NgpApplicationUnit player)
        {
            _speaker = speaker;
            _player = player;
        }

        [LocalizedDescription("SpeakerUnit_EnabledDescription")]
        [LocalizedCategory("Category_BasicSettings")]
        [LocalizedDisplayName("SpeakerUnit_Enabled")]
        public bool Enabled
        {
            get
            { 
                // Reads true only when both are enabled. For example, a speaker that is on with a
                // player that is off reads false.
                return _speaker.Enabled && _player.Enabled;
            }
            set
            {
                // The chained assignment writes the same value to both units, so after any set
                // they agree even if they differed before.
                _speaker.Enabled = _player.Enabled = value;
            }
        }
    }
}
