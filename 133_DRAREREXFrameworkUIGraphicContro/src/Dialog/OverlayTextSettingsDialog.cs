/*
 * Shows a small overlay panel for editing a watermark text and its color. Show fills the text box
 * and color combo from the given values, attaches the panel to a root pane, lays out its four
 * controls with spring constraints and positions it. Hide copies the edited values back into
 * OverlayText and OverlayTextColor and detaches the panel. Clicking the OK button calls Hide.
 * Handlers added to Apply are attached to that same button's Click. Controls are configured once
 * in the constructor, while their constraints are rebuilt on every Show.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

using ComboBox = DRAREREX.Framework.UI.GraphicControls.UniversalControls.ComboBox;

namespace DRAREREX.Framework.UI.GraphicControls.Dialog
{
	using Label = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Label;
	using TextBox = DRAREREX.Framework.UI.GraphicControls.UniversalControls.TextBox;
	using Button = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Button;
	/// <summary>
	/// Диалоговое окно для установки настроек водяных знаков
	/// </summary>
	public class OverlayTextSettingsDialog : Widget.Widget
	{
	    #region Constructors

		public OverlayTextSettingsDialog(IUIControlsFactory factory, IGraphicControlRenderer renderer) 
			: base(string.Empty, renderer, factory.LayerFactory)
		{
			// Only sets up and adds the child controls; their positions are set later, in
			// initConstraint on each Show.
			initControls(factory);
			_springLayout = new SpringLayout();
			Layout = _springLayout;
			Padding = new Padding(HORIZONTAL_MARGIN, VERTICAL_MARGIN, HORIZONTAL_MARGIN, VERTICAL_MARGIN);
            MinimumSize = new Size(DEFAULT_WIDTH, 0);
		}

	    #endregion

	    #region Public Properties

	    /// <summary>
		/// Текст
		/// </summary>
		public string OverlayText { get; set; }

		/// <summary>
		/// Цвет
		/// </summary>
		public Color OverlayTextColor { get; set; }
	    /// <summary>
	    /// No event field is kept: subscribers go straight onto the OK button's Click, the same
	    /// event whose internal handler calls Hide.
	    /// </summary>
	    public event EventHandler Apply
	    {
	        add
	        {
                _apply.Click+=value;
	        }
	        remove
	        {
                _apply.Click -= value;
            }
        }
	    #endregion

	    #region Public Methods

	    /// <summary>
		/// Скрываем
		/// </summary>
		public void Hide()
		{
			// Values are read back here so callers can read OverlayText and OverlayTextColor after
			// hiding. The cast requires the combo's selected data to be a Color, as it is for
			// every item built in initColors.
			OverlayText = _overlay.Text;
			OverlayTextColor = (Color)_color.SelectedData;
			if (_checkReplicaCancellationTokenSource != null)
			{
				_checkReplicaCancellationTokenSource.Cancel();
				_checkReplicaCancellationTokenSource.Dispose();
				_checkReplicaCancellationTokenSource = null;
			}
			IsVisible = false;
			// Requires the panel to be attached, as Show does; Parent is the root pane it was
			// added to.
			Parent.Controls.Remove(this);
		}

		/// <summary>
		/// Показываем
		/// </summary>
		public void Show(IBaseRootPane rootPane, ContentAlignment alignment, Point location, Color color, string text)
		{
			_overlay.Text = text;
			_color.SelectedData = color;

			rootPane.Controls.Add(this);
			rootPane.Controls.BringToFront(this);
			RequestFocus();

			// Constraints must exist before the preferred size is measured, and Size must be set
			// before UpdateLocation, which reads Size.Width and Size.Height.
			initConstraint();
			Size = getPreferredSize();

			UpdateLocation(rootPane, alignment, location);

			IsVisible = true;
		}

		/// <summary>
		/// Обновление положения панели
		/// </summary>
		public void UpdateLocation(IBaseRootPane rootPane, ContentAlignment alignment, Point location)
		{
			// For any alignment other than TopLeft, the point is taken as the panel's right edge:
			// location (500, 40) with width 230 gives X 270. Afterwards only the left edge and the
			// bottom are clamped to the root pane's bounds.
			location = new Point(alignment == ContentAlignment.TopLeft ? location.X : location.X - Size.Width, location.Y);

			if (location.X < rootPane.Bounds.X)
			{
				location.X = rootPane.Bounds.X;
			}

			if (location.Y > rootPane.Bounds.Bottom - Size.Height)
			{
				location.Y = rootPane.Bounds.Bottom - Size.Height;
			}

			Location = location;
		}

		#endregion

		#region Private Methods

		private Size getPreferredSize()
		{
			// Padding adds 5 on each horizontal side and 4 on each vertical side, so 10 to the
			// width and 8 to the height of the laid-out children.
			return _springLayout.GetPreferredLayoutSize(this) + Padding.Size;
		}
		private void initColors()
		{
			// Keeps the static properties from ReflectionHelper that are declared on Color, except
			// Transparent. Each becomes an item named after the property, with the color as both
			// its data and its icon. GetValue takes a null target because the properties are
			// static.
			_color.CreateItems(new ReflectionHelper(Color.Black)
				.GetStaticProperties()
				.Where(p => p.DeclaringType == typeof(Color) && p.Name != Color.Transparent.Name)
				.Select(p => new ItemDescription(p.Name, (Color)p.GetValue(null, null)){IconColor = (Color)p.GetValue(null, null)}));
			_color.SelectedData = Color.Black;
		}

		/// <summary>
		/// Инициализация элементов управления
		/// </summary>
		private void initControls(IUIControlsFactory factory)
		{
			Layer = factory.LayerFactory.GetDialogLayer();

            // Текст
			_label.Text = StringResources.BookmarkDialog_OverlaySettings;
			_label.Layer = factory.LayerFactory.GetDialogLayer();
			Controls.Add(_label);

			_color.Layer = factory.LayerFactory.GetDialogLayer();
			// Fixed widths are 70 for the color combo, 100 for the text box and 50 for the button.
			_color.FixedSize = new Size(70, MinimumSize.Height);
			initColors();

			_color.ReadOnly = true;
			_color.NeedSelection = true;
			Controls.Add(_color);

			Controls.Add(_overlay);
			_overlay.FixedSize = new Size(100, MinimumSize.Height);

			_apply.Text = "OK";
			_apply.FixedSize = new Size(50, MinimumSize.Height);
            // Internal handler, so the panel hides on OK even with no Apply subscriber.
            _apply.Click+= (o, e) =>
            {
                Hide();
            };
			Controls.Add(_apply);
		}

		private void initConstraint()
		{
			// Old constraints are discarded so repeated Show calls don't pile up constraints.
			_springLayout.DiscardConstraints();

			// The label is placed at the top-left. The text box, color combo and OK button stack
			// in one column at offset 2 right of the label: the text box is level with the label's
			// top, and each following control sits under the previous one.
			_springLayout.SetConstraint(Edge.Left, _label, 0, Edge.Left, this);
			_springLayout.SetConstraint(Edge.Top, _label, 0, Edge.Top, this);

			_springLayout.SetConstraint(Edge.Left, _overlay, 2, Edge.Right, _label);
			_springLayout.SetConstraint(Edge.Top, _overlay, 0, Edge.Top, _label);

			_springLayout.SetConstraint(Edge.Left, _color, 2, Edge.Right, _label);
			_springLayout.SetConstraint(Edge.Top, _color, 0, Edge.Bottom, _overlay);

			_springLayout.SetConstraint(Edge.Left, _apply, 2, Edge.Right, _label);
			_springLayout.SetConstraint(Edge.Top, _apply, 0, Edge.Bottom, _color);
		}

		#endregion

		#region Private Fields

		// Размер панели
		private const int DEFAULT_WIDTH = 230;
        // Горизонтальные отступы
	    private const int HORIZONTAL_MARGIN = 5;
        // Вертикальные отступы
		private const int VERTICAL_MARGIN = 4;

		// Токен для отмены проверки реплики
		private CancellationTokenSource _checkReplicaCancellationTokenSource;

		private readonly SpringLayout _springLayout;

		private readonly Label _label = new Label((string)null);

		private readonly ComboBox _color = new ComboBox(null, null, null, null);

		private readonly TextBox _overlay = new TextBox(true, true);
	    private readonly Button _apply = new Button("Button.Color.grayBTN", false,false, false, true);

        #endregion
    }
}
