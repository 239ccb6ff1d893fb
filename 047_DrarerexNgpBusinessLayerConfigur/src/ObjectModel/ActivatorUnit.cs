namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;
    using System.ComponentModel;

    /// <summary>
    /// Unit combining a speaker unit and a player unit, enabling, saving and loading them together.
    /// </summary>
    public class ActivatorUnit : BaseUnit
    {
        /// <summary>
        /// Speaker unit.
        /// </summary>
        private SpeakerUnit _speakerUnit;

        /// <summary>
        /// Player unit.
        /// </summary>
        private MultiPlayerUnit _playerUnit;

        /// <summary>
        /// Initializes a new ActivatorUnit instance.
        /// </summary>
        /// <param name="speakerUnit">Speaker.</param>
        /// <param name="playerUnit">Player.</param>
        public ActivatorUnit(SpeakerUnit speakerUnit, MultiPlayerUnit playerUnit)
            : base(null)
        {
            _speakerUnit = speakerUnit;
            _playerUnit = playerUnit;
        }

        /// <summary>
        /// Gets a value indicating whether a unit (and configured objects) is enabled or disabled.
        /// It is "enabled" only if both Speaker and Player are enabled, and both will be enabled/disabled
        /// on setting new state.
        /// Base category - BasicSettings.
        /// </summary>
        [LocalizedCategory("Category_BasicSettings")]
        [LocalizedDisplayName("ActivatorUnit_Enabled")]
        [LocalizedDescription("ActivatorUnit_EnabledDescription")]
        public override bool Enabled
        {
            // The getter reads enabled only when both inner units agree; if they differ it reports
            // false, and setting false then brings them back in line.
            get { return (_speakerUnit.Enabled && _playerUnit.Enabled); }
            // The setter assigns the speaker first and passes the same value on to the player, so
            // both always end up with one state.
            set { _playerUnit.Enabled = _speakerUnit.Enabled = value; }
        }

        /// <summary>
        /// Gets or sets detailed object name.
        /// </summary>
        public override string DisplayName
        {
            // The name is read from and written to the player only; the speaker keeps its own
            // name.
            get { return _playerUnit.DisplayName; }
            set { _playerUnit.DisplayName = value; }
        }

        /// <summary>
        /// Gets or sets short object name, included into operator message.
        /// </summary>
        [Browsable(false)]
        public override string DisplayNameShort
        {
            get { return _playerUnit.DisplayNameShort; }
            set { _playerUnit.DisplayNameShort = value; }
        }

        /// <summary>
        /// Saves both configured objects.
        /// </summary>
        public override void Save()
        {
            // The player is saved before the speaker and loaded before it as well. An exception
            // from the player stops the speaker step.
            _playerUnit.Save();
            _speakerUnit.Save();
        }

        /// <summary>
        /// Loads both configured objects.
        /// </summary>
        public override void Load()
        {
            _playerUnit.Load();
            _speakerUnit.Load();
        }
    }
}
