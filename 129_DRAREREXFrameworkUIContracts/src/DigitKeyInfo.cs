/*
 * Immutable value pairing a key string with a flag for whether the key is on the numeric keypad.
 */
namespace DRAREREX.Framework.UI.Contracts
{
    /// <summary>
    /// Contains digit key infomation
    /// </summary>
    public struct DigitKeyInfo
    {
        public string Key { get; }

        public bool IsNumPad { get; }

        public DigitKeyInfo(string key, bool isNumPad)
        {
            Key = key;
            IsNumPad = isNumPad;
        }
    }
}
