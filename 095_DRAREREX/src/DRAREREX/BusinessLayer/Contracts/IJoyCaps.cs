/*
 * Read-only joystick capabilities: product name, button count and axis count.
 */
namespace DRAREREX.BusinessLayer.Contracts
{
	public interface IJoyCaps
	{
		string ProductName { get; }
		int NumButtons { get; }
		int NumAxes { get;  }
	}
}
