using System.Runtime.InteropServices;

namespace DRAREREX.Framework.Joystick.Driver
{
    /// <summary>
    /// One axis in the list a network control panel reports through DeviceManager.dll: its name,
    /// its type ("analogType" or "discreteType") and its value.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct AxisInfo
    {
        public string name;
        public string type;
        public float value;
    }
}
