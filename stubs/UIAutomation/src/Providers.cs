// Stand-in for the UI Automation provider interfaces of the .NET Framework (UIAutomationProvider.dll),
// which Mono does not ship: the members the custom providers implement and the window procedures call, nothing more.
using System.Runtime.InteropServices;
using System.Windows;

namespace System.Windows.Automation.Provider
{
	[Flags]
	public enum ProviderOptions
	{
		ClientSideProvider = 0x1,
		ServerSideProvider = 0x2,
		NonClientAreaProvider = 0x4,
		OverrideProvider = 0x8,
		ProviderOwnsSetFocus = 0x10,
		UseComThreading = 0x20
	}

	public enum NavigateDirection
	{
		Parent = 0,
		NextSibling = 1,
		PreviousSibling = 2,
		FirstChild = 3,
		LastChild = 4
	}

	[ComVisible(true)]
	public interface IRawElementProviderSimple
	{
		ProviderOptions ProviderOptions { get; }

		object GetPatternProvider(int patternId);

		object GetPropertyValue(int propertyId);

		IRawElementProviderSimple HostRawElementProvider { get; }
	}

	[ComVisible(true)]
	public interface IRawElementProviderFragment : IRawElementProviderSimple
	{
		IRawElementProviderFragment Navigate(NavigateDirection direction);

		int[] GetRuntimeId();

		Rect BoundingRectangle { get; }

		IRawElementProviderSimple[] GetEmbeddedFragmentRoots();

		void SetFocus();

		IRawElementProviderFragmentRoot FragmentRoot { get; }
	}

	[ComVisible(true)]
	public interface IRawElementProviderFragmentRoot : IRawElementProviderFragment
	{
		IRawElementProviderFragment ElementProviderFromPoint(double x, double y);

		IRawElementProviderFragment GetFocus();
	}

	// The window procedure's answer to WM_GETOBJECT: no UI Automation client runs here, so no provider is handed out.
	public static class AutomationInteropProvider
	{
		public static IntPtr ReturnRawElementProvider(IntPtr hwnd, IntPtr wParam, IntPtr lParam, IRawElementProviderSimple el)
		{
			return IntPtr.Zero;
		}
	}
}
