/*
 * Describes how one video texture is warped for stitching: its texture size, its intrinsic and
 * rotation matrices, a ratio and the warp type. The constructors copy the arrays they receive.
 * Equality compares the arrays by content and the ratio through MathHelper.FloatEqual.
 */
using System;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.Utility;
using Newtonsoft.Json;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects
{


	[Serializable]
	public class VideoStitchingTransform : IEquatable<VideoStitchingTransform>
	{
		public VideoStitchingTransform() { }

		/// <summary>
		/// Goes through the main constructor, so the matrix arrays are copied rather than shared
		/// with other.
		/// </summary>
		public VideoStitchingTransform(VideoStitchingTransform other)
			: this(other.TextureSize, other.IntrinsicMatrix, other.RotationMatrix, other.Ratio, other.WarpType)
		{
		}

		[JsonConstructor]
		public VideoStitchingTransform(Size textureSize,
			float[] intrinsicMatrix = null,
			float[] rotationMatrix = null,
			float ratio = 0,
			WarpType warpType = WarpType.WarpSpherical)
		{
			TextureSize = textureSize;
			// ToArray gives this instance its own array; a null argument stays null.
			IntrinsicMatrix = intrinsicMatrix?.ToArray();
			RotationMatrix = rotationMatrix?.ToArray();
			Ratio = ratio;
			WarpType = warpType;
		}


		public Size TextureSize { get; set; }

		public float Ratio { get; set; }

		public float[] IntrinsicMatrix { get; set; }

		public float[] RotationMatrix { get; set; }

		public WarpType WarpType  { get; set; }

		#region Equals, GetHashCode

		/// <summary>
		/// Compares the arrays element by element through CollectionEquals and Ratio through
		/// FloatEqual, not with ==.
		/// </summary>
		public bool Equals(VideoStitchingTransform stitchingTransform)
		{
			return
				stitchingTransform != null &&
				TextureSize == stitchingTransform.TextureSize &&
				WarpType == stitchingTransform.WarpType &&
				RotationMatrix.CollectionEquals(stitchingTransform.RotationMatrix) &&
				IntrinsicMatrix.CollectionEquals(stitchingTransform.IntrinsicMatrix) &&
				DRAREREX.Framework.Utility.MathHelper.FloatEqual(Ratio, stitchingTransform.Ratio);
		}

		public override bool Equals(object obj)
		{
			// The same reference returns true before any field comparison.
			if (ReferenceEquals(this, obj)) return true;
			var other = obj as VideoStitchingTransform;
			return other != null && Equals(other);
		}

		/// <summary>
		/// Hashes the same five fields that Equals compares.
		/// </summary>
		public override int GetHashCode()
		{
			return HashCodeUtility.GetHashForObjects(
				TextureSize,
				RotationMatrix,
				IntrinsicMatrix,
				Ratio,
				WarpType
				);
		}

		#endregion
	}
}
