using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.GraphicControls.VideoFrame
{
	/// <summary>
	///	This class is designed to decouple dependency of controller from structure of VideoFrame control
	/// </summary>
	public class TouchedPresenter : ITouchedPresenter
	{
        private readonly BorderedVideoFrame _frame;
        private Rectangle _centerFrameRectangle;



		/// <summary>
		/// Initializes a new instance of the <see cref="TouchedPresenter"/> class.
		/// </summary>
		/// <param name="frame">
		/// Instance of <see cref="BorderedVideoFrame"/>.
		/// </param>
		/// <exception cref="System.ArgumentNullException">
		/// If <paramref name="frame"/> is <b>null</b>.
		/// </exception>
		public TouchedPresenter(BorderedVideoFrame frame)
		{
			_frame = Guard.ArgumentNotNull(frame, "frame");
		}

		#region Implementation of ITouchedPresenter

        /// <summary>
        /// Occurs after the frame rectangle is positioned.
        /// </summary>
        public event EventHandler FrameRectanglePositionChanged;

        /// <summary>
        /// Gets or sets a value specifying the left part control.
        /// </summary>
        /// <value>
        /// Default value is a <see cref="Rectangle.Empty"/>.
        /// </value>
        public Rectangle LeftFrameRectangle { get; set; }


        /// <summary>
        /// Gets or sets a value specifying the right part control.
        /// </summary>
        /// <value>
        /// Default value is a <see cref="Rectangle.Empty"/>.
        /// </value>
        public Rectangle RightFrameRectangle { get; set; }


        /// <summary>
        /// Gets or sets a value specifying the central part control.
        /// </summary>
        /// <value>
        /// Default value is a <see cref="Rectangle.Empty"/>.
        /// </value>
        public Rectangle CenterFrameRectangle
        {
            get { return _centerFrameRectangle; }
            set
            {
                // The old location is captured before assignment so the event fires only when the
                // position moves; a size-only change updates the background bounds but raises
                // nothing.
                var oldLocation = _centerFrameRectangle.Location;
                _centerFrameRectangle = value;

                // The background bounds are pushed on every set, even when the value is unchanged,
                // so the video background always matches the central part before listeners run.
                setBackgroundConstraint();
                if (oldLocation != _centerFrameRectangle.Location)
                {
                    onFrameRectangleChanged();
                }
            }
        }

		#endregion // Implementation of ITouchedPresenter

        /// <summary>
        /// Keeps the video background image locked to the central rectangle; the left and right
        /// rectangles never affect it.
        /// </summary>
        private void setBackgroundConstraint()
        {
            _frame.VideoBackgroundImage.Bounds = CenterFrameRectangle;
        }

        private void onFrameRectangleChanged()
        {
            // Copying the delegate to a local first keeps the null check and the invocation on the
            // same instance if a handler unsubscribes in between.
            var handler = FrameRectanglePositionChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
