using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.UI.GraphicControls.CustomUIA;
using Math = System.Math;

namespace DRAREREX.Framework.UI.GraphicControls
{
	/// <summary>
	/// Base control that keeps float and rounded integer bounds in step and applies minimum and
	/// maximum size limits. The client size is the size less the padding, never negative.
	/// </summary>
	public abstract class BaseLayoutableControl : UIAProviderSupport, ILayoutableControl
	{
		private string _name = string.Empty;
		private ControlState _state;
		private RectangleF _boundsF;
		/// <summary>
		/// InvalidSize means not set; the getters then fall back to DefaultMinimumSize and
		/// DefaultMaximumSize.
		/// </summary>
		private Size _minimumSize = LayoutUtils.InvalidSize;
		private Size _maximumSize = LayoutUtils.InvalidSize;
		private Rectangle _bounds;
		private Padding _padding = Padding.Empty;
		private Padding _margin = Padding.Empty;
		private Size _clientSize;

		/// <summary>
		/// Occurs when the value of the <see cref="MaximumSize"/> property changes.
		/// </summary>
		public event EventHandler MaximumSizeChanged;

		protected abstract void InvalidateLayoutOfParent();

		public Rectangle Bounds
		{
			get { return _bounds; }
			set { SetBounds(value.X, value.Y, value.Width, value.Height); }
		}

		public RectangleF BoundsF
		{
			get { return _boundsF; }
			set { SetBoundsF(value.X, value.Y, value.Width, value.Height); }
		}

		public string Name
		{
			get { return _name; }
			set { _name = value ?? string.Empty; }
		}

		public Size Size
		{
			get { return _bounds.Size; }
			set
			{
				if (Size != value)
				{
					SetBounds(_bounds.X, _bounds.Y, value.Width, value.Height);
				}
			}
		}

		public virtual Size MinimumSize
		{
			get
			{
				if (GetStateValue(ControlState.MinimumSizeSet))
				{
					return _minimumSize;
				}
				return DefaultMinimumSize;
			}
			set
			{
				UpdateMinMaxSize(value, MaximumSize);
			}
		}
		
		/// <summary>
		/// Passing InvalidSize clears a limit without changing the bounds. A new limit grows or
		/// shrinks the current bounds to fit, and MaximumSizeChanged is raised only after the
		/// bounds are applied.
		/// </summary>
		protected virtual void UpdateMinMaxSize(Size minimumSize, Size maximumSize)
		{
			var bounds = Bounds;
			var maximumChanged = false;

			if (minimumSize == LayoutUtils.InvalidSize)
			{
				_minimumSize = minimumSize;
				SetStateValue(ControlState.MinimumSizeSet, false);
			}
			else if (minimumSize != MinimumSize)
			{
				_minimumSize = minimumSize;
				SetStateValue(ControlState.MinimumSizeSet, true);

				bounds.Width = Math.Max(bounds.Width, minimumSize.Width);
				bounds.Height = Math.Max(bounds.Height, minimumSize.Height);
			}

			if (maximumSize == LayoutUtils.InvalidSize)
			{
				_maximumSize = maximumSize;
				SetStateValue(ControlState.MaximumSizeSet, false);
			}
			else if (maximumSize != MaximumSize)
			{
				_maximumSize = maximumSize;
				SetStateValue(ControlState.MaximumSizeSet, true);

				bounds.Width = Math.Min(bounds.Width, maximumSize.Width);
				bounds.Height = Math.Min(bounds.Height, maximumSize.Height);

				maximumChanged = true;
			}

			if (Bounds != bounds)
			{
				SetBounds(bounds.X, bounds.Y, bounds.Width, bounds.Height);
			}

			if (maximumChanged)
			{
				OnMaximumSizeChanged();
			}
		}

		/// <summary>
		/// Gets or sets the maximum size the <see cref="GraphicControl"/> can be resized to.
		/// </summary>
		public virtual Size MaximumSize
		{
			get
			{
				if (GetStateValue(ControlState.MaximumSizeSet))
				{
					return _maximumSize;
				}
				return DefaultMaximumSize;
			}
			set
			{
				UpdateMinMaxSize(MinimumSize, value);
			}
		}

		/// <summary>
		/// Gets the preferred size of the <see cref="GraphicControl"/>.
		/// </summary>
		/// <returns>
		/// The preferred size for the <see cref="GraphicControl"/>, in pixels.
		/// </returns>
		/// <filterpriority>1</filterpriority>
		public Size PreferredSize
		{
			get
			{
				return GetPreferredSize(LayoutUtils.MaxSize);
			}
		}

		/// <summary>
		/// Occurs when the value of the <see cref="Size"/> property changes.
		/// </summary>
		public event EventHandler SizeChanged;

		/// <summary>
		/// Occurs when the value of the <see cref="Location"/> property changes.
		/// </summary>
		public event EventHandler LocationChanged;

		public Point Location
		{
			get { return _bounds.Location; }
			set { SetBounds(value.X, value.Y, _bounds.Width, _bounds.Height); }
		}

		public int Width { get { return _bounds.Width; } }

		public int Height { get { return _bounds.Height; } }

		public virtual void SetBounds(int x, int y, int width, int height)
		{
			SetBoundsF(x, y, width, height);
		}

		public void SetBoundsF(float x, float y, float width, float height)
		{
			// Constraints are applied before the comparison, so a request that clamps to the
			// current size raises nothing.
			var fullBounds = ApplyBoundsConstraints(x, y, width, height);

			// Size is handled before location: a size change raises SizeChanged and invalidates
			// own layout, a location change invalidates the parent's layout.
			if (fullBounds.Width != _boundsF.Width || fullBounds.Height != _boundsF.Height)
			{
				_boundsF.Size = fullBounds.Size;
				// The integer bounds are rounded from the float bounds each time, so Bounds can
				// differ from BoundsF by up to half a pixel.
				_bounds = Rectangle.Round(_boundsF);
				updateClientSize();
			
				InvalidateLayout();
				OnSizeChanged();
			}

			if (fullBounds.X != _boundsF.X || fullBounds.Y != _boundsF.Y)
			{
				_boundsF.Location = fullBounds.Location;
				_bounds = Rectangle.Round(_boundsF);

				InvalidateLayoutOfParent();
				OnLocationChanged();
			}
		}

		public virtual void InvalidateLayout()
		{
		}

		/// <summary>
		/// This performs a validation to the layout
		/// </summary>
		public virtual void ValidateLayout()
		{
			SetStateValue(ControlState.LayoutDirty, false);
		}

		public bool GetStateValue(ControlState flag)
		{
			return (_state & flag) != 0;
		}

		protected virtual Size DefaultMaximumSize
		{
			get { return LayoutUtils.MaxSize; }
		}

		protected virtual Size DefaultMinimumSize
		{
			get { return new Size(0, 0); }
		}

		protected virtual Size GetPreferredSize(Size proposedSize)
		{
			proposedSize = ApplySizeConstraints(proposedSize);
			// The result is the current size clipped to the constrained proposal, then raised to
			// at least MinimumSize.
			return LayoutUtils.UnionSizes(LayoutUtils.IntersectSizes(_bounds.Size, proposedSize), MinimumSize);
		}

		protected virtual void OnSizeChanged()
		{
			CallHelper.Call(SizeChanged, this);
		}

		protected virtual void OnLocationChanged()
		{
			CallHelper.Call(LocationChanged, this);
		}

		/// <summary>
		/// Occurs when the value of the <see cref="Padding"/> property changes.
		/// </summary>
		public event EventHandler PaddingChanged;

		public bool IsLayoutDirty
		{
			get
			{
				return GetStateValue(ControlState.LayoutDirty);
			}
		}

		public Padding Padding
		{
			get { return _padding; }
			set
			{
				if (Padding != value)
				{
					_padding = value;
					updateClientSize();
					InvalidateLayout();
					OnPaddingChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the margins between graphic controls.
		/// </summary>
		public Padding Margin
		{
			get { return _margin; }
			set
			{
				if (_margin != value)
				{
					_margin = value;
					InvalidateLayoutOfParent();
				}
			}
		}

		/// <summary>
		/// Gets the rectangle that represents the client area of the <see cref="GraphicControl"/>.
		/// </summary>
		/// <returns>
		/// A <see cref="Rectangle"/> that represents the client area of the <see cref="GraphicControl"/>.
		/// </returns>
		/// <filterpriority>1</filterpriority>
		public Rectangle ClientRectangle
		{
			get { return new Rectangle(Point.Empty, _clientSize); }
		}

		public RectangleF ClientRectangleF { get { return ClientRectangle; } }

		/// <summary>
		/// Occurs when the value of the <see cref="ClientSize"/> property changes.
		/// </summary>
		public event EventHandler ClientSizeChanged;

		/// <summary>
		/// Gets or sets the height and width of the client area of the <see cref="GraphicControl"/>.
		/// </summary>
		/// <returns>
		/// A <see cref="Size"/> that represents the height and width of the client area of the <see cref="GraphicControl"/>.
		/// </returns>
		/// <filterpriority>1</filterpriority>
		public Size ClientSize
		{
			get { return _clientSize; }
			protected set
			{
				if (!_clientSize.Equals(value))
				{
					_clientSize = value;
					OnClientSizeChanged();
				}
			}
		}

		/// <summary>
		/// Forces the client area to recalculate its dimensions based on the padding.
		/// </summary>
		private void updateClientSize()
		{
			// UnionSizes with Size.Empty keeps each dimension at zero or above; a 10x10 control
			// with padding of 8 on each side gets a 0x0 client area.
			ClientSize = LayoutUtils.UnionSizes((Size - Padding.Size), Size.Empty);
		}

		protected virtual void OnPaddingChanged()
		{
			CallHelper.Call(PaddingChanged, this);
		}

		protected void SetStateValue(ControlState flag, bool value)
		{
			_state = value ? (_state | flag) : (_state & ~flag);
		}

		protected Size ApplySizeConstraints(Size proposedSize)
		{
			return Size.Round(ApplyBoundsConstraints(0, 0, proposedSize.Width, proposedSize.Height).Size);
		}

		protected virtual RectangleF ApplyBoundsConstraints(float suggestedX, float suggestedY, float proposedWidth, float proposedHeight)
		{
			// A zero maximum dimension counts as unbounded. The maximum is applied first, then the
			// minimum, so the minimum wins when the two conflict.
			var max = LayoutUtils.ConvertZeroToUnbounded(MaximumSize);
			var bounds = new RectangleF(suggestedX, suggestedY, 0,0){Size = LayoutUtils.IntersectSizes(new SizeF(proposedWidth, proposedHeight), max)};
			bounds.Size = LayoutUtils.UnionSizes(bounds.Size, MinimumSize);
			return bounds;
		}

		protected virtual void OnClientSizeChanged()
		{
			CallHelper.Call(ClientSizeChanged, this);
		}

		protected virtual void OnMaximumSizeChanged()
		{
			CallHelper.Call(MaximumSizeChanged, this);
		}

		protected override FragmentProvider UIAProviderFabric()
		{
			return new BaseLayoutableControl_UIAProvider(this);
		}

		public override HelpText HelpText
		{
			get
			{
				var text = base.HelpText;
				text.AddValue("Name", Name);
				text.AddValue("ClientSize", ClientSize);
				text.AddValue("BoundsF", BoundsF);
				return text;
			}
		}

		public override string UIAName
		{
			get { return !string.IsNullOrEmpty(Name) ? "[" + Name + "]" : string.Empty; }
		}
	}
}
