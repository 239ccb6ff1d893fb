namespace DRAREREX.Framework.Joystick.Driver
{
	using DRAREREX.Framework.Utility.Portability;

	/// <summary>
	/// The older driver shape (DRAREREX.Framework.Joystick.IJoystickDriver) over the same native calls, for the older
	/// root JoystickDiscoveryService, which polls on its own timer: created this way, the driver starts no timer of its own.
	/// </summary>
	partial class JoystickDriverWindowsNative : DRAREREX.Framework.Joystick.IJoystickDriver
	{
		public JoystickDriverWindowsNative()
		{
		}

		JoystickError DRAREREX.Framework.Joystick.IJoystickDriver.GetJoystickDeviceCaps(int uJoyID, out JoyCapsEx pjc, int cbjc)
		{
			return joyGetDevCaps(uJoyID, out pjc, cbjc);
		}

		JoystickError DRAREREX.Framework.Joystick.IJoystickDriver.GetJoystickPosition(int uJoyID, ref JoyInfoEx pji)
		{
			return joyGetPosEx(uJoyID, ref pji);
		}

		int DRAREREX.Framework.Joystick.IJoystickDriver.GetSupportedDeviceCount()
		{
			// As in detectJoysticks: under Unix the native API is not called.
			return (PortabilityUtils.IsRunUnderUnix) ? (0) : (joyGetNumDevs());
		}
	}
}
