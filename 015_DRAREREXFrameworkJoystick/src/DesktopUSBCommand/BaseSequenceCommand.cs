/*
 * Collects a number typed on the joystick's buttons between a start button and an end button, then
 * exposes it for a subclass to act on. SetParameters advances a small state machine on each newly
 * pressed button. Execute turns the collected digits into Number once the end button has been
 * seen. The state lives in fields and persists across calls, so one instance must see every state
 * change in order.
 */
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Joystic;
using DRAREREX.Framework.Contracts.Joystick;

namespace DRAREREX.Framework.Joystick.DesktopUSBCommand
{
    public abstract class BaseSequenceCommand : IDesktopUSBCommand
    {
        protected const int UNSELECTED_VALUE = -1;

        private const int END_SEQUENCE_BUTTON_INDEX = 11;
        private const int RESET_SEQUENCE_BUTTON_INDEX = 21;

        private IDictionary<int, int> _numericButtons;
        private bool _isSequenceStarted;
        private IList<int> _numberSequence;
        private bool _exicuteCommand;

        public BaseSequenceCommand()
        {
            _numberSequence = new List<int>();
            _numericButtons = new Dictionary<int, int>();
            // Maps button numbers 0 to 8 to digits 1 to 9, and button 9 to digit 0.
            for (var i = 0; i < 10; i++)
            {
                var button = i + 1;
                if (button == 10)
                {
                    button = 0;
                }

                _numericButtons.Add(i, button);
            }

            ResetParameters();
        }

        protected int Number { get; private set; }

        protected int StartSequenceButtonIndex { get; set; }

        protected void ResetParameters()
        {
            _numberSequence.Clear();
            _isSequenceStarted = false;
            _exicuteCommand = false;
            Number = BaseSequenceCommand.UNSELECTED_VALUE;
        }

        public bool Match(JoystickState state)
        {
            // Always true, so the sequence sees every state change, including those where no
            // button was pressed.
            return true;
        }

        public void SetParameters(JoystickState state)
        {
            var buttonIndex = getPressedButtonIndex(state);
            if (buttonIndex == BaseSequenceCommand.UNSELECTED_VALUE)
            {
                return;
            }

            // The reset button cancels a sequence in progress whatever state it is in.
            if (BaseSequenceCommand.RESET_SEQUENCE_BUTTON_INDEX == buttonIndex)
            {
                ResetParameters();
                return;
            }

            if (_isSequenceStarted)
            {
                if (buttonIndex == BaseSequenceCommand.END_SEQUENCE_BUTTON_INDEX)
                {
                    // End was pressed with no digits yet, so the sequence restarts. It stays
                    // started when the start and end buttons are the same, as in
                    // SelectLayoutCommand where both are 11.
                    if (_numberSequence.Count <= 0)
                    {
                        ResetParameters();
                        _isSequenceStarted = StartSequenceButtonIndex == buttonIndex;
                        return;
                    }

                    // Example with start and end both 11: pressing 11, 1, 4, 11 collects the
                    // digits 2 and 5 and flags execution. Execute then yields 25.
                    _exicuteCommand = true;
                    return;
                }

                if (_numericButtons.ContainsKey(buttonIndex))
                {
                    _numberSequence.Add(_numericButtons[buttonIndex]);
                    return;
                }

                // Any other button pressed while a sequence is started abandons it.
                ResetParameters();
                return;
            }

            // When no sequence is started, any pressed button resets the state, and a sequence
            // starts only if that button was the start button.
            ResetParameters();
            _isSequenceStarted = StartSequenceButtonIndex == buttonIndex;
        }

        private int getPressedButtonIndex(JoystickState state)
        {
            // Only the first newly pressed button counts; other buttons pressed in the same state
            // are ignored.
            foreach (var button in state.Buttons)
            {
                if (button.IsChanged && button.Value)
                {
                    return button.Number;
                }
            }

            return BaseSequenceCommand.UNSELECTED_VALUE;
        }

        public virtual void Execute(IDesktopUSBCommandExecutor desktopUsbService)
        {
            if (_exicuteCommand)
            {
                Number = getNumber();
            }
        }

        private int getNumber()
        {
            string number = string.Empty;
            foreach (var digit in _numberSequence)
            {
                number += digit.ToString();
            }

            int result = BaseSequenceCommand.UNSELECTED_VALUE;
            try
            {
                // A digit string too large for an int makes Parse throw, so Number becomes -1.
                result = int.Parse(number);
            }
            catch
            {
                // ignored
            }

            return result;
        }
    }
}
