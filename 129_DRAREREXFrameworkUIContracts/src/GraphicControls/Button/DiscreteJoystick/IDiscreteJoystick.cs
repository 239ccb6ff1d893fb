using System.Drawing;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Button.DiscreteJoystick
{
	/// <summary>
	/// Joystick directions.
	/// </summary>
	public enum DiscreteJoystickDirection
	{
		/// <summary>
		/// No direction.
		/// </summary>
		None = 0,

		/// <summary>
		/// North direction.
		/// </summary>
		North = 1,

		/// <summary>
		/// North east direction.
		/// </summary>
		NorthEast = 2,

		/// <summary>
		/// East direction.
		/// </summary>
		East = 3,

		/// <summary>
		/// South east direction.
		/// </summary>
		SouthEast = 4,

		/// <summary>
		/// South direction.
		/// </summary>
		South = 5,

		/// <summary>
		/// South west direction.
		/// </summary>
		SouthWest = 6,

		/// <summary>
		/// West direction.
		/// </summary>
		West = 7,

		/// <summary>
		/// North west direction.
		/// </summary>
		NorthWest = 8
	}

	/// <summary>
	/// Button that turns pointer positions into one of the nine DiscreteJoystickDirection values,
	/// where None is zero and the eight compass points run clockwise from North as one to NorthWest
	/// as eight. Step controls how far the pointer moves between reported direction changes,
	/// PositionChangeRequested reports the requested position as a PointF, and SetDirection applies
	/// a position back to the control.
	/// </summary>
	public interface IDiscreteJoystick : ISimpleButton, IUIAProviderSupport, IUIAObjectGuidSupport, IUIAHelpTextSupport
	{
		/// <summary>
		/// Simple buttons step of change direction on pointer move.
		/// </summary>
		int Step { get; set; }

		///<summary> 
		/// Raised when user request to change direction.
		/// </summary>
        event DataEventHandler<PointF> PositionChangeRequested;

		/// <summary>
		/// Sets Direction by position.
		/// </summary>
		/// <param name="position">The position given as Point where the new direction will be set.</param>
		void SetDirection(PointF position);
	}
}
