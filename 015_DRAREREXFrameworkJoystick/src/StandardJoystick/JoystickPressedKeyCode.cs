/*
 * Represents a joystick hot key made of at most one axis direction plus any number of buttons,
 * read from and written back to text such as "A2-B3B5". The string constructor fills buttons and
 * the axis from that text, while the other constructor takes them directly. ToString renders the
 * axis first and then the buttons. Equals and GetHashCode compare only that rendered text, so
 * KeyType never affects equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using DRAREREX.Framework.UI.Contracts.Joystick;

namespace DRAREREX.Framework.Joystick.StandardJoystick
{
    public class JoystickPressedKeyCode : IHotKeyCode
    {
        public readonly struct AxisValue
        {
            public readonly int Id;
            public readonly float Value;
            public AxisValue(int id, float value)
            {
                Id = id;
                Value = value;
            }

            /// <summary>
            /// Only the id is checked, so any axis with id -1 counts as empty, whatever its value.
            /// </summary>
            public bool IsEmpty => Id == Empty.Id;

            public static AxisValue Empty { get; }

            static AxisValue()
            {
                Empty = new AxisValue(-1, 0);
            }
        }

        /// <summary>
        /// Digits after "A" name the axis and the trailing sign gives its direction, as in "A3+".
        /// </summary>
        private static readonly Regex _axisRegex = new Regex(@"A(?'axis'\d+)(?'direction'[+-])", RegexOptions.Compiled);
        private static readonly Regex _btnRegex = new Regex(@"B(?'btn'\d+)", RegexOptions.Compiled);
        private readonly List<int> _buttons = new List<int>();
        private readonly float? _prevValue;
        public AxisValue Axis { get; }
        public IEnumerable<int> Buttons => _buttons;
        public KeyPressedType KeyType { get; }


        /// <summary>
        /// Возвращает основную кнопку - первую.
        /// </summary>
        public int GetButtonNumber()
        {
            // -1 means the code holds no buttons.
            if (_buttons.Count <= 0)
                return -1;
            return _buttons[0];
        }

        public JoystickPressedKeyCode(string codeString)
        {
            _buttons.Clear();
            // Null or empty text leaves a code with no axis, no buttons and default KeyType, whose
            // ToString is empty.
            Axis = AxisValue.Empty;
            if (string.IsNullOrEmpty(codeString))
                return;
            MatchCollection btnMatches = _btnRegex.Matches(codeString);
            // Every "B<n>" token is kept in text order, duplicates included. Digits too large for
            // int fail TryParse and are skipped.
            for (int i = 0; i < btnMatches.Count; i++)
            {
                Match m = btnMatches[i];
                if (!m.Success)
                    continue;
                Group g = m.Groups["btn"];
                if (g.Success && int.TryParse(g.Value, out int val))
                    _buttons.Add(val);
            }
            MatchCollection axisMatches = _axisRegex.Matches(codeString);
            for (int i = 0; i < axisMatches.Count; i++)
            {
                Match m = axisMatches[i];
                if (!m.Success)
                    continue;
                Group gAxis = m.Groups["axis"], gDirection = m.Groups["direction"];
                if (gAxis.Success && gDirection.Success && int.TryParse(gAxis.Value, out int axisIndex))
                {
                    // The sign becomes a unit value, so "A2-B4" gives axis 2 at -1 and button 4.
                    float axisVal = gDirection.Value == "-" ? -1 : 1;
                    Axis = new AxisValue(axisIndex, axisVal);
                    return; //только одна ось может быть нажата!
                }
            }
        }

        public JoystickPressedKeyCode(AxisValue axis, IEnumerable<int> buttons, KeyPressedType keyType, float? prevValue = null)
        {
            Axis = axis;
            // ToList copies the sequence, so later changes by the caller do not reach this code.
            _buttons = buttons.ToList();
            KeyType = keyType;
            _prevValue = prevValue;
        }

        public IHotKeyCode Clone()
            => new JoystickPressedKeyCode(Axis, _buttons, KeyType, _prevValue);

        public string ToDigit() => "";


        public override string ToString()
        {
            string retVal = String.Empty;

            if (!Axis.IsEmpty)
            {
                // _prevValue only matters when Axis.Value is exactly 0. A negative previous value
                // renders it as "-", and null or non-negative renders "+". For example, value 0
                // with prevValue -0.5 gives "A1-".
                if (_prevValue < 0)
                    retVal += $"A{Axis.Id}{(Axis.Value <= 0 ? "-" : "+")}";
                else
                    retVal += $"A{Axis.Id}{(Axis.Value < 0 ? "-" : "+")}";
            }

            // Buttons follow the axis in stored order, so axis 1 at -1 with buttons 3 and 5 gives
            // "A1-B3B5".
            _buttons.ForEach((btn) => retVal += "B" + btn);
            return retVal;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            return obj is JoystickPressedKeyCode code && code.ToString() == ToString();
        }

        public bool IsNumPad() => false;

        public override int GetHashCode() => ToString().GetHashCode();
    }
}
