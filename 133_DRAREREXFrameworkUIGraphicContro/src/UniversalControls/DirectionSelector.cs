/*
 * A fixed-size widget drawn over a background image that keeps one toggleable sector per non-zero
 * Orientation value. It reports the checked sectors as one combined flags value. The constructor
 * builds the sector table, and CreateAreas gives each sector a three-state image area laid over
 * the background bounds. The mouse handlers hit-test the cursor against each sector's current
 * image mask and update its pressed, hovered and checked flags. Every flag change ends in
 * updateButtons, which repaints only once the areas exist.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Direction;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Images;
using DRAREREX.Framework.UI.GraphicControls.Images;
using DRAREREX.Framework.UI.GraphicControls.Direction;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using Orientation = DRAREREX.Framework.UI.Contracts.GraphicControls.Direction.Orientation;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
	public class DirectionSelector : UniversalWidget
	{
		/// <summary>
		/// The order fixes the state indexes used in updateButtons: 0 is normal, 1 is pressed and 2
		/// is hover.
		/// </summary>
		private static readonly string[] States = new[] { "normal", "pressed", "hover" };

		public event EventHandler DirectionChanged;

		private readonly Dictionary<Orientation, Sector> _sectors = new Dictionary<Orientation, Sector>();

		/// <summary>
		/// The enum member whose value is 0 is skipped, so only non-zero flags get a sector; the
		/// sectors get no areas until CreateAreas runs.
		/// </summary>
		public DirectionSelector()
		{
			BackgroundImage = new WidgetResourceImage("DirectionSelector.Background");
			FixedSize = BackgroundImage.MinSize;

			((Orientation[])Enum.GetValues(typeof(Orientation)))
				.Where((o) => (int)o != 0)
				.ForEach((o) => _sectors[o] = new Sector());
		}

		/// <summary>
		/// The getter ORs together the keys of all checked sectors, so two checked sectors give
		/// their bitwise union and none gives 0. The setter checks each sector whose flag is set in
		/// the value and does not raise DirectionChanged.
		/// </summary>
		public Orientation Direction
		{
			get
			{
				var result = default(Orientation);
				_sectors
					.Where((p) => p.Value.IsChecked)
					.ForEach((p) => result |= p.Key);
				return result;
			}
			set
			{
				_sectors
				   .ForEach((p) => p.Value.IsChecked = value.IsSet(p.Key));
				updateButtons();
			}
		}

		/// <summary>
		/// Each image is looked up as "DirectionSelector." plus the enum member name. All areas
		/// share BackgroundBounds and overlap, so only the image masks tell the sectors apart.
		/// </summary>
		protected override void CreateAreas(Contracts.IGraphics graphics)
		{
			base.CreateAreas(graphics);

			_sectors
				.ForEach((p) =>
					{
						p.Value.Area = graphics.CreateArea<IRectangularArea>();
						p.Value.Area.Images = new WidgetResourceMultiStateImage("DirectionSelector." + p.Key, States);
						p.Value.Area.Bounds = BackgroundBounds;
						Areas.Add(p.Value.Area);
					});

			updateButtons();
		}

		public override void ValidateLayout()
		{
			base.ValidateLayout();

			// Areas are null until CreateAreas runs; every sector gets its area in the same loop,
			// so testing the first sector is enough.
			if (_sectors.First().Value.Area != null)
				_sectors.Values.ForEach((Sector s) => s.Area.Bounds = BackgroundBounds);
		}

		/// <summary>
		/// Returns the first sector whose current image mask contains the point, or null when no
		/// mask does; it needs the areas to exist.
		/// </summary>
		private Sector getSector(Point p)
		{
			return _sectors.Values
				.Where(s => ContainsPointProcessor.PointBelongsToMask(p, s.Area.Images.CurrentImage.GetImage().Bitmap))
				.FirstOrDefault();
		}

		/// <summary>
		/// At most one sector ends up pressed and one hovered; passing null clears that flag on
		/// every sector.
		/// </summary>
		private void setSectors(Sector pressed, Sector hovered)
		{
			_sectors.Values
				.ForEach(s =>
				{
					s.IsPressed = s == pressed;
					s.IsHovered = s == hovered;
				});

			updateButtons();
		}

		public override void ProcessMouseLeave()
		{
			base.ProcessMouseLeave();

			setSectors(null, null);
		}

		protected override void OnMouseMove(ChainedMouseEventArgs e)
		{
			base.OnMouseMove(e);

			var s = getSector(e.Location);
			// While the left button is held, the sector under the cursor shows as pressed rather
			// than hovered.
			if (e.Button.IsSet(MouseButtons.Left))
				setSectors(s, null);
			else
				setSectors(null, s);
		}

		protected override void OnMouseDown(ChainedMouseEventArgs e)
		{
			base.OnMouseDown(e);

			var s = getSector(e.Location);
			if (s != null)
			{
                // The combined value is compared before and after the toggle, so DirectionChanged
                // fires only on a real change.
                var old = Direction;
				s.IsChecked = !s.IsChecked;
                if (old != Direction) CallHelper.Call(DirectionChanged, this);
			}
			setSectors(s, null);
			e.Trapped = true;
		}

		protected override void OnMouseUp(ChainedMouseEventArgs e)
		{
			base.OnMouseUp(e);

			// After release, the sector under the cursor goes back to the hovered look.
			setSectors(null, getSector(e.Location));
			e.Trapped = true;
		}

		private void updateButtons()
		{
			if (_sectors.First().Value.Area != null)
			{
				// Hover wins: state 2 when hovered, 1 when checked or pressed, else 0. A checked
				// sector under the cursor therefore shows the hover image.
				_sectors.Values.ForEach(
					s =>
					s.Area.Images.SetState((s.IsHovered
														? 2
														: (s.IsChecked || s.IsPressed) ? 1 : 0)));

				Invalidate();
			}
		}

		public override HelpText HelpText
		{
			get
			{
				HelpText result = base.HelpText;
				result.AddValue("Direction", Direction);
				result.AddValue("_sectors", _sectors);
				return result;
			}
		}

		#region Nested Type: Sector

		private class Sector
		{
			public IRectangularArea Area;
			public bool IsPressed;
			public bool IsHovered;
			public bool IsChecked;
		} 

		#endregion
	}
}
