namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Figures
{
	/// <summary>
	/// Drag directions a figure allows. NONE forbids any movement.
	/// </summary>
	public enum MoveDirection
	{
		/// <summary>
		/// Forbidden
		/// </summary>
		NONE,
		/// <summary>
		/// Up-Down
		/// </summary>
		UP_DOWN,
		/// <summary>
		/// Left-Right
		/// </summary>
		LEFT_RIGHT,
		/// <summary>
		/// Up-Left
		/// </summary>
		UP_LEFT,
		/// <summary>
		/// Up-Right
		/// </summary>
		UP_RIGHT,
		/// <summary>
		/// Free heading
		/// </summary>
		ALL,
		/// <summary>
		/// Free heading, but-also rotated around the central point
		/// </summary>
		ROTATE,
		// The names the stitched-video crop (VideoChannel/StitchedVideoCrop) uses: no move, and a
		// move of the whole figure from inside it.
		None = NONE,
		Inside = ALL,
	}
}
