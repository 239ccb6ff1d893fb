/*
 * Keyboard indicator lights, each a single bit so that several can be ORed into one mask. The
 * status lights run from bit 1 (0x002) to bit 12 (0x1000), and the digits One to Zero take bits 13
 * to 22; for example, Three = 1 << 15 = 0x8000 follows Two = 0x4000.
 */
namespace DRAREREX.Framework.UI.Contracts.Keyboard
{
    public enum KeyboardLEDs
    {
        NumLock = 0x002,
        CapsLock = 0x004,
        Operator = 0x008,
        RecControl = 0x010,
        LiveBrowse = 0x020,
        Select = 0x040,
        Ptz = 0x0080,

        Warning = 0x0100,
        Rec = 0x0200,
        Alert = 0x0400,
        Hdd = 0x0800,
        Lock = 0x1000,

        One = 0x2000,
        Two = 0x4000,
        Three = 1 << 15,
        Four = 1 << 16,
        Five = 1 << 17,
        Six = 1 << 18,
        Seven = 1 << 19,
        Eight = 1 << 20,
        Nine = 1 << 21,
        Zero = 1 << 22
    }
}
