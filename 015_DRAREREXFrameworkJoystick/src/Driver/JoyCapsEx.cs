/*
 * Describes a joystick's capabilities as a sequential, Unicode-marshalled struct whose field order
 * fixes its native layout: ids, a fixed-length product name, min/max ranges for six axes, button
 * and axis counts, polling period bounds, capability flags and two more fixed-length strings.
 * JoystickDeviceWindows reads the axis ranges, counts and HasPov flag from it.
 */
using System.Runtime.InteropServices;

namespace DRAREREX.Framework.Joystick.Driver
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct JoyCapsEx
    {
        #region DECLARATIONS

        public ushort Mid;
        public ushort ProductId;

        /// <summary>
        /// Marshalled inline as a fixed 32-character buffer rather than as a pointer.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string ProductName;

        public int XMin;
        public int XMax;
        public int YMin;
        public int YMax;
        public int ZMin;
        public int ZMax;

        public int NumButtons;

        public int PeriodMin;
        public int PeriodMax;

        public int RMin;
        public int RMax;
        public int UMin;
        public int UMax;
        public int VMin;
        public int VMax;

        public JoystickCapsFlags Capabilities;

        public int MaxAxes;
        public int NumAxes;
        public int MaxButtons;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string RegKey;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string OemVxD;

        #endregion

        /// <summary>
        /// Computed once from the marshalled layout, so reordering, adding or resizing any field
        /// above changes this value.
        /// </summary>
        public static readonly int SizeInBytes = Marshal.SizeOf(default(JoyCapsEx));
    }
}
