using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.Utility.Geometry;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Axiom.Core;
using Axiom.Graphics;
using Axiom.Math;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    using Utility = Axiom.Math.Utility;
	/// <summary>
	/// The base abstract class for representing a two-dimensional object in a 3D space.
	/// </summary>
	internal class SpriteBase : SceneEntityBase, ISprite
	{
		#region Constants

		/// <summary>
		/// Default BOTTOM-LEFT location offset <see cref="LocationOffset"/>
		/// </summary>
		public static readonly PointF DEFAULT_LOCATION_OFFSET = new PointF(-0.5f, -0.5f);

		/// <summary>
		/// The colour of a vertex that keeps its texture's own (white).
		/// </summary>
		protected const uint DEFAULT_COLOR = uint.MaxValue;

		#endregion

		#region Fields

		private SizeF? _minSize;
		private SizeF? _maxSize;
		
		#endregion

		#region Events

		/// <summary>
		/// The event that is raised after the sprite size changed (after Resize())
		/// </summary>
		public event EventHandler SizeChanged;

		#endregion

		private SpriteBase(MapScene scene, Vector3 normal, Vector3 upVector)
			: base(scene)
		{
			Normal = normal;
			// Only the up vector is normalized; the normal is stored exactly as given.
			UpVector = upVector.ToNormalized();

			BoundingArea = new BoundingArea();
		}

		/// <summary>
		/// Constructs sprite with the default normal direction=(0,0,1), up-vector=(0,1,0)
		/// </summary>
		protected SpriteBase(MapScene scene)
			: this(scene, Vector3.UnitZ, Vector3.UnitY)
		{
		}

		#region Public properties & methods

		public Shape Shape { get; set; } = new RectangleShape();

		/// <summary>
		/// Actual size of the sprite. The size can not be set explicitly,
		/// use Resize() or UpdateSize() for changing size.
		/// </summary>
		public SizeF Size { get; protected set; }

		private double _scale = 1;

		public double Scale
		{
			get { return _scale; }
			set
			{
				// An unchanged scale skips the size recalculation.
				if (_scale == value)
				{
					return;
				}
				_scale = value;
				UpdateSize();
			}
		}

		public Vector3 Normal
		{
			get;
		}

		public Vector3 UpVector
		{
			get;
		}

		public float Width
		{
			get { return Size.Width; }
		}

		public float Height
		{
			get { return Size.Height; }
		}

		public RectangleF TextureRectangle
		{
			get;
			set;
		} = new RectangleF(0, 0, 1, 1);

		public PointF LocationOffset
		{
			get;
			set;
		} = DEFAULT_LOCATION_OFFSET;

		/// <summary>
		/// If 'true' than flip vertically the face's texture. Typically, texture coordinates are specified counter-clockwise e.g. 0,0 -> 1,0 -> 1,1 (1, 1 means the "maximum" values). The helper values allow inverting this.
		/// </summary>
		public bool FlipTextureY { get; set; }

		/// <summary>
		/// If 'true' than flip vertically the sprite
		/// </summary>
		public bool FlipSpriteY { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether to use aspect aware proportions or free proportions on resizing.
		/// </summary>
		public bool KeepProportions { get; set; } = true;

		public BoundingArea BoundingArea { get; private set; }

		public bool RoundVertices { get; set; }

		public bool RepeatTexture { get; set; }

		/// <summary>
		/// Specifies minimal size for this object.
		/// </summary>
		public SizeF MinimumSize
		{
			get { return _minSize ?? DefaultMinimumSize; }
			set
			{
				// Immediately update the size to respect constraints changes, but keep the size valid.
				var oldSize = MinimumSize;

				// Assigning LayoutUtils.InvalidSize clears the override and goes back to the
				// default, without resizing.
				if (value.ToVector2() == LayoutUtils.InvalidSize.ToVector2())
				{
					_minSize = null;
				}
				else if (value.ToVector2() != oldSize.ToVector2())
				{
					_minSize = value;
					// Growing to the new minimum; the size is not shrunk when the minimum is
					// lowered.
					Resize(LayoutUtils.UnionSizes(Size, value));
				}
			}
		}

		/// <summary>
		/// Specifies maximal size for this object.
		/// </summary>
		public SizeF MaximumSize
		{
			get { return _maxSize ?? DefaultMaximumSize; }
			set
			{
				// Immediately update the size to respect constraints changes, but keep the size valid.
				var oldSize = MaximumSize;

				if (value.ToVector2() == LayoutUtils.InvalidSize.ToVector2())
				{
					_maxSize = null;
				}
				else if (value.ToVector2() != oldSize.ToVector2())
				{
					_maxSize = value;
					// Shrinking to the new maximum; the size is not grown when the maximum is
					// raised.
					Resize(LayoutUtils.IntersectSizes(Size, value));
				}
			}
		}

		/// <summary>
		/// Additional info for external flexible data access (e.g. UI Automation)
		/// </summary>
		public override HelpText HelpText
		{
			get
			{
				var valuesDictionary = base.HelpText;
				valuesDictionary.AddValue("Width", Width);
				valuesDictionary.AddValue("Height", Height);
				return valuesDictionary;
			}
		}

		/// <summary>
		/// Gets the default maximum size. Can be overridden in descendants for calculating default maximum size based on some parameters.
		/// </summary>
		protected virtual SizeF DefaultMaximumSize
		{
			get { return LayoutUtils.MaxSize; }
		}

		/// <summary>
		/// Gets the default minimum size. Can be overridden in descendants for calculating default minimum size based on some parameters.
		/// </summary>
		protected virtual SizeF DefaultMinimumSize
		{
			get { return SizeF.Empty; }
		}

		/// <summary>
		/// Returns the preferred size considering the constraints.
		/// </summary>
		public SizeF PreferredSize
		{
			get { return GetPreferredSize(LayoutUtils.MaxSize); }
		}

		/// <summary>
		/// The plane that contains the sprite. Derived from <see cref="Normal"/> and global transformation.
		/// </summary>
		public Plane Plane
		{
			get
			{
				// When not attached, the plane passes through the origin along the local normal.
				return IsAttached
					? new Plane(Node.DerivedOrientation * Normal, Node.DerivedPosition)
					: new Plane(Normal, 0);
			}
		}

		#region Crap

		public virtual void Resize(SizeF newSize, bool force = false)
		{
			// The size is stored even without an entity, but the geometry and event updates need
			// one. Force rebuilds them when the size is unchanged.
			var broadcastSizeChanged = Entity != null && (Size.ToVector2() != newSize.ToVector2() || force);

			Size = newSize;

			if (broadcastSizeChanged)
			{
				UpdateGeometry();
				OnSizeChanged();
			}
		}

		/// <summary>
		/// Resizes as Resize(SizeF, bool) does, raising SizeChanged only when raiseSizeChangedEvent is set.
		/// </summary>
		public void Resize(SizeF newSize, bool raiseSizeChangedEvent, bool force = false)
		{
			if (raiseSizeChangedEvent)
			{
				Resize(newSize, force);
				return;
			}
			var updateGeometry = Entity != null && (Size.ToVector2() != newSize.ToVector2() || force);
			Size = newSize;
			if (updateGeometry)
			{
				UpdateGeometry();
			}
		}

		public void UpdateGeometry()
		{
			SetGeometry(Entity.Mesh);
		}

		public void UpdateSize(bool force = false)
		{
			// Applies the constraints to the current size, since PreferredSize proposes the
			// largest size.
			Resize(PreferredSize, force);
		}

		#endregion

		public override IntersectResult IntersectsWith(Ray ray)
		{
			if (Entity != null && IsAttached && BoundingArea.Vertices.Any())
			{
				// Transform to global space
				var indices = BoundingArea.Indices;
				var vertices = BoundingArea.Vertices.Select(ToAbsolutePosition).ToArray();

				// Indices are read in triples, one triangle each, and the first triangle hit wins.
				for (int i = 0; i < indices.Length - 2; i += 3)
				{
					var intersectResult = Utility.Intersects(ray, vertices[indices[i]],
						vertices[indices[i + 1]], vertices[indices[i + 2]], true, true);

					if (intersectResult.Hit)
					{
						return intersectResult;
					}
				}
			}

			return new IntersectResult();
		}

		/// <summary>
		/// Returns the preferred size considering the constraints.
		/// </summary>
		protected virtual SizeF GetPreferredSize(SizeF proposedSize)
		{
			proposedSize = ApplySizeConstraints(proposedSize);

			// Clamp preferred size to calculate the actual size regarding max
			return LayoutUtils.UnionSizes(LayoutUtils.IntersectSizes(Size, proposedSize), MinimumSize);
		}

		/// <summary>
		/// Applies aspect aware size constraints with respect to <see cref="KeepProportions"/> to the <paramref name="proposedSize"/>.
		/// </summary>
		/// <param name="proposedSize">The size to apply constraints.</param>
		/// <returns>The recalculated size.</returns>
		protected SizeF ApplySizeConstraints(SizeF proposedSize)
		{
			var result = proposedSize;
			if (KeepProportions && !proposedSize.IsEmpty)
			{
				// Aspect aware proportions
				var factor = Math.Min(MaximumSize.Width/proposedSize.Width, MaximumSize.Height/proposedSize.Height);
				if (factor < 1)
				{
					result = proposedSize.Multiply(factor);
				}
			}
			else
			{
				// Free proportions
				result = LayoutUtils.IntersectSizes(proposedSize, MaximumSize);
			}

			// The minimum is applied last, so it wins over the maximum when they conflict.
			return LayoutUtils.UnionSizes(result, MinimumSize);
		}

		protected virtual void OnSizeChanged()
		{
			if (DependsOnCamera)
			{
				// Sprites that depend on the camera need their transform recomputed after a size
				// change.
				OnLocalTransformChanged();
			}

			CallHelper.Call(this, SizeChanged);
		}

		private RectangleF GetTexCoords()
		{
			var texValue = TextureRectangle;

			if (RepeatTexture)
			{
				var material = GetMaterial();
				if (material != null)
				{
					var textureImageSize = GetTextureImageSize(material);
					if (!textureImageSize.IsEmpty)
					{
						// With repeating textures, the UV span is the sprite's pixel size divided
						// by the texture's pixel size. Example: 300 px over a 100 px texture gives
						// 3 repeats.
						texValue.Size = (SizeF)Vertex.DivideCoords((Vertex)Size * Scene.PixelScaleFactor, (Vertex)textureImageSize);
					}
				}
			}

			return texValue;
		}

		protected Size GetTextureImageSize(Material material)
		{
			var textureName = material.GetPass().GetTextureUnitState(0).TextureName;

			if (String.IsNullOrEmpty(textureName))
			{
				return new Size();
			}

			var axTexture = AxiomTextureManager[textureName];
			// The texture size is multiplied by Scale, so a larger scale repeats the texture less
			// often.
			return new Size(
				(int)Math.Round(axTexture.SrcWidth * Scale),
				(int)Math.Round(axTexture.SrcHeight * Scale));
		}

		public void CreateEntity(string materialName, RenderQueueGroupID renderGroup = RenderQueueGroupID.One)
		{
			CreateEntity(materialName, SizeF.Empty, renderGroup);
		}

		public virtual void CreateEntity(string materialName, SizeF size, RenderQueueGroupID renderGroup = RenderQueueGroupID.One)
		{
			base.CreateEntity(renderGroup);
			SetMaterial(materialName);
			// An empty size means the preferred size is used.
			Resize(size.IsEmpty ? PreferredSize : size, true);
		}

		#endregion

		#region Virtual methods

		private void SetGeometry(Mesh mesh)
		{
			var min = Vector3.Zero;
			var max = Vector3.Zero;

			writeVertices(mesh, ref min, ref max);
			mesh.BoundingBox = new AxisAlignedBox(min, max);
		}

		private void writeVertices(Mesh mesh, ref Vector3 min, ref Vector3 max)
		{
			var vertices = GenerateVertices().Select(v => new Vertex3(v.Position, Vector3.UnitZ, v.TexCoord, v.Color));
			BoundingArea.Vertices = vertices.Select(v => v.Position).ToArray();
			mesh.SetVertices(vertices);

			// Vertices must be non-empty here, or First throws. The bounds start from the first
			// vertex rather than from zero.
			min = max = BoundingArea.Vertices.First();

			foreach (var point in BoundingArea.Vertices)
			{
				min.Floor(point);
				max.Ceil(point);
			}
		}

		/// <summary>
		/// Generates vertex data
		/// </summary>
		protected virtual IEnumerable<Vertex3> GenerateVertices()
		{
			// With the default offset of (-0.5, -0.5), the sprite is centered on its node.
			// Example: a width of 10 gives x0 = -5.
			double x0 = RoundVertices ? Math.Round(LocationOffset.X*Width) : LocationOffset.X*Width;
			double y0 = RoundVertices ? Math.Round(LocationOffset.Y*Height) : LocationOffset.Y*Height;
			var texCoords = GetTexCoords();

			return Shape.Vertices.Select(v =>
			{
				var texX = (float) (texCoords.Left + v.Position.x*texCoords.Width);
				// The vertex Y is inverted by default; FlipSpriteY drops that inversion.
				var texY = (float) (texCoords.Top + (FlipSpriteY ? v.Position.y : 1 - v.Position.y)*texCoords.Height);
				return new Vertex3(
					new Vector3(x0 + v.Position.x*Width, y0 + v.Position.y*Height, 0),
					new Vector2(texX, FlipTextureY ? 1 - texY : texY),
					v.Color
					);
			});
		}
 
		/// <summary>
		/// Initializes the mesh buffers in preparation for being populated. This must be called before cleanup.
		/// </summary>
		protected override void CreateBuffers(Mesh mesh)
		{
			mesh.SetupVertexData(true, normals: true, textureCoords: true);
			// The index buffer comes from Shape at creation, so a Shape set later does not change
			// the indices.
			CreateIndexBuffer(mesh);
		}

		protected virtual void CreateIndexBuffer(Mesh mesh)
		{
			BoundingArea.Indices = Shape.Indices;

			// NOTE: Set at most one submesh per model to ensure compatibility with model serialization etc.
			// i.e. too many submeshes will crash Axiom.Serialization.MeshSerializer 
			mesh.SetSubmesh(0, BoundingArea.Indices);
		}

		#endregion

		#region Helper methods

		protected Material GetMaterial()
		{
			Material material;
			// If no such material is found, null is returned and callers have to check for it.
			if (MaterialManager.Instance.TryGetByName(Material, out material))
			{
				material.Load();
			}

			return material;
		}
		#endregion
	}
}
