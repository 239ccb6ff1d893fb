/*
 * A list entry whose text, state and events all go through one inner Button, built once by the
 * constructor through the virtual CreateItemButton. Text, checked and selected state,
 * selectability, auto-size and tooltip are read and written on that button, and the tooltip is
 * rebuilt whenever the text or tooltip title changes. Button clicks raise Click only while the
 * item is selectable, and subclasses raise ElementClick, CheckedChanged and ItemChanged through
 * protected helpers. Nesting is reached through Items, which is null here, and ParentItem, two
 * levels up the widget tree. A filter flag drives visibility.
 */
using System;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Layouts;
using System.Collections;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Geometry;
using DRAREREX.Framework.Utility.CustomUIA;
using System.Linq;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Images;
using DRAREREX.Framework.UI.GraphicControls.Images;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    /// <summary>
    /// элемент списка
    /// </summary>
    [DebuggerDisplay("{debuggerDisplay,nq}")]
	public class ListItem:  UniversalWidget, IItem, IEquatable<IItem>
	{
		/// <summary>
		/// Fixed button height for single-line items.
		/// </summary>
		protected const int DEFAULT_HEIGHT = 26;
		/// <summary>
		/// Width that subclasses subtract when sizing an item to a given width.
		/// </summary>
		protected const int SCROLL_BAR_WIDTH = 20;
		private bool _isHiddenByFilter = false;
		private readonly bool _isMultiline;
        private string _tooltipTitle;

        /// <summary>
        /// конструктор
        /// </summary>
		public ListItem(bool isMultiline = false)
		{
			_isMultiline = isMultiline;
			// The virtual factory runs from the base constructor, so an override executes before
			// the derived constructor body; _isMultiline is assigned first because the button
			// reads it.
			CreateItemButton();
		}

        /// <summary>
        /// событие о клике на элемент
        /// </summary>
        public event EventHandler Click;
        /// <summary>
        /// событие о клике на элемент
        /// </summary>
        public event EventHandler ElementClick;
        /// <summary>
        /// событие об отметке элемента чекбоксом
        /// </summary>
        public event EventHandler CheckedChanged;
        /// <summary>
        /// Событие вызывается для списков для установки у них ItemDisabled
        /// </summary>
        public event EventHandler ItemChanged;

        /// <summary>
        /// инициализация 
        /// </summary>
        public virtual void InitLayout(IItem itemDescription)
		{	Layout = ItemButton; }

		/// <summary>
		/// Панель элемента для отображения
		/// </summary>
		protected Button ItemButton { get; set; }

        /// <summary>
        /// создание кнопки
        /// </summary>
		protected virtual void CreateItemButton()
		{
			// IsSelectable starts true, so button clicks reach Click through OnClick.
			ItemButton = new Button("Button.Item", isMultiline: _isMultiline) { AutoSize = true, IsSelectable = true };
			ItemButton.Click += new EventHandler(OnClick);
			ItemButton.HoveredChanged += (o, e) => OnHoveredChanged();

			// Single-line items get a fixed 26-unit height; multiline items keep no fixed size
			// here.
			if (!_isMultiline)
				ItemButton.FixedSize = new Size(0, DEFAULT_HEIGHT);
			ItemButton.SetTextStyle(new TextStyle(Styles.Fonts.LABEL_TEXT, Alignment.LEFT));
		}

		protected override bool ShouldAutoSize { get { return true; } }

        /// <summary>
        /// автоматическое изменение размеро под содержимое
        /// </summary>
		public override bool AutoSize
		{
			get { return ItemButton.AutoSize; }
			set { ItemButton.AutoSize = value; }
		}

		/// <summary>
		/// Установка иконки в панели элемента
		/// </summary>
		/// <param name="image"></param>
		public void SetIcon(IWidgetImage image, Alignment alignment = null)
		{
			ItemButton.SetIconDirect(image, alignment);
		}

		/// <summary>
		/// заголовок подсказки
		/// </summary>
		public string TooltipTitle
		{
			get { return _tooltipTitle; }
			set
			{
				// Equal values skip the tooltip rebuild.
				if (_tooltipTitle != value)
				{
					_tooltipTitle = value;
					updateTooltipInfo();
				}
			}
		}

		private void updateTooltipInfo()
		{
			// With a title, the tooltip shows that title above the item text, e.g. title "Info"
			// and text "A" give Title "Info", Text "A"; with a null or empty title the text
			// becomes the tooltip title, and the tooltip Text is left as it was.
			if (!_tooltipTitle.IsNullOrEmpty())
			{
				ToolTipInfo.Title = _tooltipTitle;
				ToolTipInfo.Text = Text;
			}
			else ToolTipInfo.Title = Text;
		}

		/// <summary>
		/// Текст на кнопке элемента
		/// </summary>
		public string Text
		{
			get { return ItemButton.Text; }
			set
			{
				if (ItemButton.Text != value)
				{
					ItemButton.Text = value;
					updateTooltipInfo();
				}
			}
		}

		public override ToolTipInfo ToolTipInfo { get { return ItemButton.ToolTipInfo; } }

		/// <summary>
		/// Установка текста и цвета для кнопки
		/// </summary>
		/// <param name="text"></param>
		/// <param name="color"></param>
		public void SetText(string text, Color color)
		{
			// Writes slot 0, the main text, in the theme font with the given color; the tooltip is
			// rebuilt because the Text setter is bypassed.
			ItemButton.SetText(text, 0, null, new FontParams(Styles.Fonts.THEME_DEFAULT, color));
            updateTooltipInfo();
		}

		protected void SetTextAndIcon(string text, Color color, IBitmapWrapper icon)
		{
			ItemButton.SetText(text, 0, null, new FontParams(Styles.Fonts.THEME_DEFAULT, color));
			// A null icon sets the empty image, clearing any earlier icon instead of keeping it.
			SetIcon(icon != null ? (IWidgetImage)new WidgetBitmap(icon) : WidgetImageEmpty.Instance, Alignment.LEFT);
			updateTooltipInfo();
		}

		public virtual bool IsChecked
		{
			get { return ItemButton.IsChecked; }
			set { ItemButton.IsChecked = value; }
		}

		/// <summary>
		/// Можно ли делать этот элемент выделенным
		/// </summary>
		public bool IsSelectable
		{
			get { return ItemButton.IsSelectable; }
			set { ItemButton.IsSelectable = value; }
		}

		/// <summary>
		/// IsSelected and IsChecked use the same button flag, so selecting an item also checks it.
		/// </summary>
		public virtual bool IsSelected { get { return ItemButton.IsChecked; } set { ItemButton.IsChecked = value; } }

		public RectangleF HeaderRect { get { return ItemButton.BoundsF; } }

		public Button Panel { get { return ItemButton; } }

		public Object Data { get; set; }

		/// <summary>
		/// Нужно ли устанавливать состояния подсвечивания
		/// </summary>
		public bool IsHoverEnabled
		{
			// Write-only and mapped straight onto the button's IsEnabled flag.
			set { ItemButton.IsEnabled = value; }
		}

		public virtual IItemCollection Items { get { return null; } }

		/// <summary>
		/// Looks two levels up the widget tree; yields null when either parent is missing or the
		/// grandparent is not a ListItem.
		/// </summary>
		public ListItem ParentItem { get { return Parent?.Parent as ListItem; } }

		/// <summary>
		/// Последний дочерний элемент
		/// </summary>
		public ListItem LastSubitem
		{
			// Recurses into the last child until an item has no children, e.g. A with children B
			// and C, where C has child D, gives D; an item without children returns itself.
			get { return Items != null && Items.Count > 0 ? (Items.Last() as ListItem).LastSubitem : this; }
		}

        public bool Equals(IItem other)
		{
			// Equality is delegated to ItemDescription.Equals with this item and the other.
			return ItemDescription.Equals(this, other);
		}

		protected void OnClick(object sender, EventArgs e)
		{
			// Clicks on an unselectable item are dropped; Click gets this item as sender, not the
			// button.
			if (IsSelectable)
				CallClick(this, e);
		}

		/// <summary>
		/// Вызов события о клике на элемент
		/// </summary>
		protected void CallClick(object sender, EventArgs e)
		{
			CallHelper.Call(Click, sender, e);
		}

		/// <summary>
		/// Вызов события о клике на элемент
		/// </summary>
		protected void CallElementClick(object sender, EventArgs e)
		{
			// The sender argument is ignored; the item itself is passed as sender.
			CallHelper.Call(ElementClick, this, e);
		}

		/// <summary>
		/// Вызов события об отметке элемента чекбоксом
		/// </summary>
		protected void CallCheckedChanged(object sender, EventArgs e)
		{
			CallHelper.Call(CheckedChanged, this, e);
		}

		protected void OnItemChanged()
		{
			CallHelper.Call(this, ItemChanged);
		}

		/// <summary>
		/// No child widgets receive style from this item.
		/// </summary>
		protected override IEnumerable<UniversalWidget> StyleReceivingControls => Array.Empty<UniversalWidget>();
		
		protected override Size GetPreferredSize(Size proposedSize)
		{
			// Preferred size is the button's own, whatever size is proposed.
			return Panel.PreferredSize;
		}

		protected override void OnMouseMove(ChainedMouseEventArgs e)
		{
			base.OnMouseMove(e);
			// Trapped is set only after base handling has run.
			e.Trapped = true;
		}

		/// <summary>
		/// The item counts as hovered when either it or its button is.
		/// </summary>
		public override bool IsHovered => base.IsHovered || ItemButton.IsHovered;

		protected override FragmentProvider UIAProviderFabric()
		{
			return new CustomUIA.ListItem_UIAProvider(this);
		}

		public override HelpText HelpText
		{
			get
			{
				var res = base.HelpText;
				res.AddValue("Text", Text);
				res.AddValue("IsChecked", IsChecked);
				res.AddValue("HeaderRect", HeaderRect);
				res.AddValue("IsSelected", IsSelected);
				res.AddValue("IsSelectable", IsSelectable);
				return res;
			}
		}

		public override string UIAName => Text;

		/// <summary>
		/// Joins the texts of the ancestor chain, e.g. a root "Root" with child "Child" shows " :
		/// Root : Child".
		/// </summary>
		private string debuggerDisplay => ParentItem?.debuggerDisplay + " : " + Text;

		public bool IsHiddenByFilter
		{
			get => _isHiddenByFilter;
			set
			{
				// Every assignment re-runs updateVisibility, even when the value is unchanged.
				_isHiddenByFilter = value;
				updateVisibility();
			}
		}

		private void updateVisibility()
		{
			// Only an item that is already invisible, has a clean layout, is hidden by the filter
			// and still has non-empty bounds gets its bounds and minimum size zeroed and its
			// layout invalidated, so it stops taking space; the emptied bounds keep this from
			// repeating.
			if (!IsVisible
			    && !GetStateValue(ControlState.LayoutDirty)
			    && IsHiddenByFilter
			    && Bounds != Rectangle.Empty)
			{
				Bounds = Rectangle.Empty;
				MinimumSize = Size.Empty;
				InvalidateLayout();
			}

			// Clearing the flag makes the item visible whatever its earlier IsVisible was.
			IsVisible = !IsHiddenByFilter;
		}
	}
}
