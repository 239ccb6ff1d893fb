using System;
using System.Drawing;

using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame
{
	/// <summary>
	/// Statistics of a single video stream
	/// </summary>
	public class VideoRenderingStatistics : IEquatable<VideoRenderingStatistics>
	{
		/// <summary>
		/// Passed to MathHelper.FloatEqual for both FPS values; bitrate and frame sizes compare
		/// exactly.
		/// </summary>
		private const int FPS_COMPARE_PRECISION = 3;

		/// <summary>
		/// Empty statistics
		/// </summary>
		public static readonly VideoRenderingStatistics Empty;

		/// <summary>
		/// Average bitrate of video stream
		/// </summary>
		public long Bitrate { get; set; }

		/// <summary>
		/// What number of frames server send to client now
		/// </summary>
		public float ServerFps { get; set; }

		/// <summary>
		/// What number of frames you render
		/// </summary>
		public float ClientFps { get; set; }

		public Size ClientFrameSize { get; set; }
		public Size ServerFrameSize { get; set; }

		#region Constructors
		public VideoRenderingStatistics(long bitrate, float serverFps, float clientFps, Size clientFrameSize, Size serverFrameSize)
		{
			this.Bitrate = bitrate;
			this.ServerFps = serverFps;
			this.ClientFps = clientFps;
			this.ClientFrameSize = clientFrameSize;
			this.ServerFrameSize = serverFrameSize;
		}
		#endregion

		/// <summary>
		/// Empty is one shared instance with settable properties. Changing it changes every holder,
		/// including containers that start from it.
		/// </summary>
		static VideoRenderingStatistics()
		{
			// Empty statistic of initial state
			Empty = new VideoRenderingStatistics(0, 0, 0, Size.Empty, Size.Empty);
		}

		#region Implementation of IEquatable<VideoRenderingStatistics>

		public bool Equals(VideoRenderingStatistics other)
		{
			return Bitrate == other.Bitrate &&
				MathHelper.FloatEqual(ClientFps, other.ClientFps, FPS_COMPARE_PRECISION) && 
				MathHelper.FloatEqual(ServerFps, other.ServerFps, FPS_COMPARE_PRECISION) && 
				ClientFrameSize == other.ClientFrameSize &&
				ServerFrameSize == other.ServerFrameSize;
		}

		public override bool Equals(object obj)
		{
			var other = obj as VideoRenderingStatistics;
			// The cast to object gives a reference comparison.
			return (object)other != null && Equals(other);
		}

		public override int GetHashCode()
		{
			return HashCodeUtility.Hash(
				HashCodeUtility.Hash(
					HashCodeUtility.Hash(
						HashCodeUtility.Hash(
							HashCodeUtility.Hash(0, Bitrate),
							ClientFps),
						ServerFps),
					ClientFrameSize),
				ServerFrameSize);
		}

		public static bool operator == (VideoRenderingStatistics left, VideoRenderingStatistics right)
		{
			return ReferenceEquals(left, right) ||
				((object)left != null && (object)right != null && left.Equals(right));
		}

		public static bool operator != (VideoRenderingStatistics left, VideoRenderingStatistics right)
		{
			return !(left == right);
		}

		#endregion
	}
}
