/*
 * Holds a joystick hot-key code written as compact text such as "A1+B3B5": at most one axis with a
 * direction, plus a list of buttons. The string constructor fills the axis and buttons with
 * regexes, and ToString builds the text back. Equals and GetHashCode compare by that rendered
 * text, so two codes are equal when they render the same. Clone copies its values through the
 * field constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using DRAREREX.Framework.UI.Contracts.Joystick;

namespace DRAREREX.Framework.Joystick.StandartJoystick

{
    /// <summary>
    /// Event by standart joystick
    /// </summary>
    public class JoystickPressedKeyCode : IHotKeyCode
    {
        // Regexes for parsing KeyCode
        static Regex _axisRegex = new Regex(@"A(?'axis'\d+)(?'direction'[+-])", RegexOptions.Compiled);
        static Regex _btnRegex = new Regex(@"B(?'btn'\d+)", RegexOptions.Compiled);

        public AxisValue Axis { get; private set; }

        public float? PrevValue { get; private set; } = null;
        
        public IEnumerable<int> Buttons { get { return _buttons; } }

        public KeyPressedType KeyType { get; set; }

        private List<int> _buttons = new List<int>();

        public JoystickPressedKeyCode(string codeString)
        {
            // clear
            _buttons.Clear();
            Axis = AxisValue.Empty;

            if (string.IsNullOrEmpty(codeString))
                return;

            // Button definition
            var btnMatches = _btnRegex.Matches(codeString);
            // Every button match is added in the order found, and duplicates are kept.
            for (int i = 0; i < btnMatches.Count; i++)
            {
                var match = btnMatches[i];
                if (match.Success)
                {
                    var idMatch = match.Groups["btn"];
                    if (idMatch.Success && int.TryParse(idMatch.Value, out int id))
                    {
                        _buttons.Add(id);
                    }
                }
            }

            // Only the first valid axis match is used because of the break, so "A2-A3+" gives axis
            // 2 with value -1.
            var axisMatches = _axisRegex.Matches(codeString);
            for (int i = 0; i < axisMatches.Count; i++)
            {
                var match = axisMatches[i];
                if (match.Success)
                {
                    var axisMatch = match.Groups["axis"];
                    var directionMatch = match.Groups["direction"];
                    if (axisMatch.Success && directionMatch.Success
                        && int.TryParse(axisMatch.Value, out int axisNumber))
                    {
                        // The axis value is only ever -1 or +1 when parsed from text.
                        float axisValue = directionMatch.Value == "-" ? -1 : 1;
                        Axis = new AxisValue(axisNumber, axisValue);
                        break;
                    }
                }
            }
        }

        public JoystickPressedKeyCode(AxisValue axis, IEnumerable<int> buttons, KeyPressedType keyType, float? prevValue=null)
        {
            Axis = axis;
            // ToList puts the buttons in a new list, so later changes to the caller's sequence do
            // not reach this code.
            _buttons = buttons.ToList();
            this.KeyType = keyType;
            this.PrevValue = prevValue;
        }

        public IHotKeyCode Clone()
        {
            return new JoystickPressedKeyCode(Axis, _buttons,KeyType,PrevValue);
        }

        public string ToDigit()
        {
            return "";
        }

        public override string ToString()
        {
            string retVal = string.Empty;
            if (!Axis.IsEmpty)
            {
                if (PrevValue != null)
                {
                    // A negative previous value makes a zero axis value render as "-". For
                    // example, Value 0 with PrevValue -0.5 gives "A1-", but with no PrevValue it
                    // gives "A1+".
                    if (PrevValue < 0)
                    {
                        retVal = retVal + "A" + Axis.Id + (Axis.Value <= 0 ? "-" : "+");
                    }
                    else
                    {
                        retVal = retVal + "A" + Axis.Id + (Axis.Value < 0 ? "-" : "+");
                    }
                }
                else
                {
                    retVal = retVal + "A" + Axis.Id + (Axis.Value < 0 ? "-" : "+");
                }
            }

            // Buttons are written in stored order, so codes holding B1,B2 and B2,B1 render
            // differently and are not equal.
            _buttons.ForEach(btn => retVal += "B" + btn);

            return retVal;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (obj is JoystickPressedKeyCode kc)
            {
                // KeyType is not part of the text, so codes that differ only in KeyType are equal.
                return kc.ToString() == ToString();
            }

            return false;
        }

        public bool IsNumPad()
        {
            return false;
        }
        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        public int GetAxisNumber()
        {
            return Axis.Id;
        }

        public int GetButtonNumber()
        {
            // Returns -1 when there are no buttons; otherwise it returns only the first button.
            return _buttons.Count <= 0 ? -1 : _buttons[0];
        }

        public struct AxisValue
        {
            public int Id;
            public float Value;

            /// <summary>
            /// Sets Empty to Id -1 and Value 0 before any use of the type.
            /// </summary>
            static AxisValue()
            {
                Empty = new AxisValue(-1, 0);
            }

            public AxisValue(int id, float value)
            {
                Id = id;
                Value = value;
            }

            /// <summary>
            /// Only the Id is compared, so any axis with Id -1 counts as empty whatever its Value.
            /// </summary>
            public bool IsEmpty => Id == Empty.Id;

            public static AxisValue Empty { get; private set; }
        }
    }
}
