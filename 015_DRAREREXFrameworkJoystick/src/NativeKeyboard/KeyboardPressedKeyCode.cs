using System;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.Joystick;

namespace DRAREREX.Framework.Joystick.NativeKeyboard
{
    /// <summary>
    /// A key with its modifiers, as the keyboard reports it. Settings files store it by the names
    /// of its Keys values (e.g. "F1, Control"); files of schema version 1 stored the key converter's
    /// text (e.g. "Ctrl+F1").
    /// </summary>
    public class KeyboardPressedKeyCode : IHotKeyCode
    {
        public KeyboardPressedKeyCode(Keys keyData)
        {
            KeyData = keyData;
        }

        public KeyboardPressedKeyCode(string hotKey)
            : this(Enum.TryParse(hotKey, out Keys keyData) ? keyData : Keys.None)
        {
        }

        public Keys KeyData { get; }

        public KeyPressedType KeyType => KeyPressedType.Keyboard;

        public static KeyboardPressedKeyCode ParseV1Key(string hotKey)
        {
            if (string.IsNullOrEmpty(hotKey))
            {
                return new KeyboardPressedKeyCode(Keys.None);
            }

            return new KeyboardPressedKeyCode((Keys)new KeysConverter().ConvertFromInvariantString(hotKey));
        }

        public IHotKeyCode Clone() => new KeyboardPressedKeyCode(KeyData);

        /// <summary>
        /// The digit of a digit key pressed without modifiers, on the main keys or the numeric
        /// keypad; otherwise an empty string.
        /// </summary>
        public string ToDigit()
        {
            Keys key = KeyData & Keys.KeyCode;
            if ((KeyData & Keys.Modifiers) != Keys.None)
            {
                return string.Empty;
            }

            if (key >= Keys.D0 && key <= Keys.D9)
            {
                return (key - Keys.D0).ToString();
            }

            return IsNumPad() ? (key - Keys.NumPad0).ToString() : string.Empty;
        }

        public bool IsNumPad()
        {
            Keys key = KeyData & Keys.KeyCode;
            return key >= Keys.NumPad0 && key <= Keys.NumPad9;
        }

        public override string ToString() => KeyData.ToString();

        public override bool Equals(object obj) => obj is KeyboardPressedKeyCode code && code.KeyData == KeyData;

        public override int GetHashCode() => KeyData.GetHashCode();
    }
}
