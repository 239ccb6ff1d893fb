/*
 * Lets the user pick named colors for a color-range search parameter and converts between those
 * picks and the parameter's list of HSV ranges. A static table maps each display color to one or
 * more HSV range sets, and the constructor makes one check button per entry in spectrum order.
 * FillControls reads the parameter's ranges, matches or intersects them with the table, and checks
 * the matching buttons. A button click or FillData rebuilds the ranges from the checked buttons,
 * and the select-all box and the color buttons keep each other's state in step.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

#endregion

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties
{
    [Caption(nameof(StringResources.ParameterView_ColorRangeParameter))]
    public class ArchiveColorPropertyView : ArchiveSearchPropertyView<ColorRangeParameter>
    {
        #region Fields

        /// <summary>
        /// Shared by every instance: maps each display color to the HSV range sets it stands for,
        /// ordered by SpectrumColorComparer. That order fixes the button order and decides which
        /// color wins in tryMatchParameter when ranges overlap, as Orange (hue 15–30) and Brown
        /// (hue 15–40) do.
        /// </summary>
        private static readonly SortedDictionary<Color, List<HsvRangeSet>> _availableColors;

        /// <summary>
        /// One button per table entry, in table order; updateSelectedColors and both check handlers
        /// walk this list.
        /// </summary>
        private readonly IList<ColorCheckButton> _buttons;
        private readonly CheckBox _selectAllButton;
        private readonly Label _headerLabel;

        #endregion

        static ArchiveColorPropertyView()
        {
            _availableColors = new SortedDictionary<Color, List<HsvRangeSet>>(new SpectrumColorComparer());

            // Hue wraps at 360, so red needs two sets, 345–360 and 0–15. Arguments are hue begin
            // and end, saturation begin and end, then brightness begin and end, the same order
            // adjustBrightnessIfNeeded uses to rebuild a set.
            _availableColors[Color.Red] = new List<HsvRangeSet>
            {
                new HsvRangeSet(345, 360, 0.2f, 1, 0.4f, 1),
                new HsvRangeSet(0, 15, 0.2f, 1, 0.4f, 1)
            };

            _availableColors[Color.Orange] = new List<HsvRangeSet>
            {
                new HsvRangeSet(15, 30, 0.5f, 1, 0.7f, 1)
            };

            _availableColors[Color.Brown] = new List<HsvRangeSet>
            {
                new HsvRangeSet(15, 40, 0.4f, 1, 0.3f, 0.7f)
            };

            _availableColors[Color.Yellow] = new List<HsvRangeSet>
            {
                new HsvRangeSet(40, 70, 0.2f, 1, 0.4f, 1)
            };

            _availableColors[Color.Green] = new List<HsvRangeSet>
            {
                new HsvRangeSet(70, 150, 0.2f, 1, 0.4f, 1)
            };

            _availableColors[Color.DeepSkyBlue] = new List<HsvRangeSet>
            {
                new HsvRangeSet(150, 210, 0.2f, 1, 0.4f, 1)
            };

            _availableColors[Color.Blue] = new List<HsvRangeSet>
            {
                new HsvRangeSet(210, 270, 0.2f, 1, 0.4f, 1)
            };

            _availableColors[Color.Purple] = new List<HsvRangeSet>
            {
                new HsvRangeSet(270, 300, 0.4f, 1, 0.4f, 0.85f),
                new HsvRangeSet(300, 315, 0.4f, 1, 0.4f, 0.5f)
            };

            // Purple and Magenta split hues 300–315 by brightness: Purple takes 0.4–0.5, Magenta
            // takes 0.5–0.6 and 0.6–1.
            _availableColors[Color.Magenta] = new List<HsvRangeSet>
            {
                new HsvRangeSet(300, 345, 0.4f, 1, 0.6f, 1),
                new HsvRangeSet(315, 345, 0.4f, 1, 0.4f, 0.6f),
                new HsvRangeSet(300, 315, 0.4f, 1, 0.5f, 0.6f)
            };

            // The achromatic entries cover every hue and differ by brightness: white above 0.9 and
            // gray 0.4–0.9, both with saturation up to 0.2, while black accepts any saturation
            // below brightness 0.4.
            _availableColors[Color.White] = new List<HsvRangeSet>
            {
                new HsvRangeSet(0, 360, 0, 0.2f, 0.9f, 1f)
            };

            _availableColors[Color.Gray] = new List<HsvRangeSet>
            {
                new HsvRangeSet(0, 360, 0, 0.2f, 0.4f, 0.9f)
            };

            _availableColors[Color.Black] = new List<HsvRangeSet>
            {
                new HsvRangeSet(0, 360, 0, 1f, 0f, 0.4f)
            };
        }

        #region Constructors

        public ArchiveColorPropertyView()
        {
            _buttons = new List<ColorCheckButton>();

            _headerLabel = new Label();

            _selectAllButton = new CheckBox { AutoSize = true };
            _selectAllButton.CheckedChanged += selectAllButton_CheckedChanged;

            // Iterating the sorted dictionary yields spectrum order, so the buttons end up in that
            // order in the wrap layout.
            _availableColors.ForEach(kv =>
            {
                var color = kv.Key;
                var paramsList = kv.Value;

                var button = new ColorCheckButton(color, ranges: paramsList);
                button.CheckedChanged += coloredButton_CheckedChanged;

                _buttons.Add(button);
            });

            localizeControls();

            // The layout is built only after every button exists, because createLayout copies
            // _buttons into the wrap layout.
            Layout = createLayout();
        }

        #endregion

        #region PropertyView Implementation

        protected override Task FillControls()
        {
            base.FillControls();

            // A button is checked only if its FunctionalColor appears in the derived list; repeats
            // in that list do no harm, since only membership is tested.
            var actualParametersColors = getSelectedColors();

            foreach (var colorCheckButton in _buttons)
                colorCheckButton.IsChecked = actualParametersColors.Contains(colorCheckButton.FunctionalColor);

            return Task.CompletedTask;
        }

        protected override void FillData()
        {
            base.FillData();

            // Rewrites the parameter's ranges from the current button states.
            updateSelectedColors();
        }

        protected override void OnSizeChanged()
        {
            base.OnSizeChanged();

            // Passes the current width to the wrap layout so the color buttons reflow; nothing
            // happens if the layout is not a TableLayout or has no WrapLayout item.
            if (Layout is TableLayout tableLayout)
            {
                var wrapLayout = tableLayout.Items.OfType<WrapLayout>().FirstOrDefault();
                if (wrapLayout != null)
                    wrapLayout.AvailableWidth = LayoutRect.Width;
            }
        }

        #endregion

        #region Widget's Event Handlers

        /// <summary>
        /// Copies the select-all state onto every color button.
        /// </summary>
        private void selectAllButton_CheckedChanged(object sender, EventArgs e)
        {
            var buttonChecked = _selectAllButton.IsChecked;
            foreach (var colorCheckButton in _buttons)
                colorCheckButton.IsChecked = buttonChecked;
        }

        private void coloredButton_CheckedChanged(object sender, EventArgs e)
        {
            updateSelectedColors();

            // The handler is detached while select-all is derived from the buttons; otherwise
            // assigning IsChecked could run selectAllButton_CheckedChanged and force every button
            // to that value. With 3 of the 12 checked, IsChecked is false and indeterminate is
            // true; with all 12 it is checked; with none both are false.
            _selectAllButton.CheckedChanged -= selectAllButton_CheckedChanged;

            _selectAllButton.IsChecked = _buttons.All(b => b.IsChecked);
            _selectAllButton.IsCheckedIndeterminate =
                !_selectAllButton.IsChecked && _buttons.Any(b => b.IsChecked);

            _selectAllButton.CheckedChanged += selectAllButton_CheckedChanged;
        }

        #endregion

        private void localizeControls()
        {
            _headerLabel.Text = StringResources.ParameterView_ColorRangeParameter;
            _selectAllButton.Text = StringResources.Global_SelectAll;
        }

        /// <summary>
        /// Stacks the header with a separator, then the wrapped color buttons, then the select-all
        /// box.
        /// </summary>
        private Layout createLayout()
        {
            var wrap = new WrapLayout { Padding = new Padding(4) };
            _buttons.ForEach(button => wrap.Items.Add(button));

            var layout = new TableLayout();
            layout.Add(_headerLabel, 0, 0, Alignment.LEFT);
            layout.Add(new Separator(), 1, 0);
            layout.Add(wrap, 0, 1);
            layout.Add(_selectAllButton, 0, 2);
            layout.Padding = LAYOUT_PADDING;

            return layout;
        }

        /// <summary>
        /// Walks the table in spectrum order and returns the first color that has a range set
        /// covering param, telling IsCoveredBy whether that color is grayscale. If no color covers
        /// it, the result is false and a default Color.
        /// </summary>
        private bool tryMatchParameter(HsvRangeSet param, out Color matchedColor)
        {
            foreach (var availableColor in _availableColors)
            {
                var color = availableColor.Key;
                var colorRanges = availableColor.Value;
                var isAchromatic = color.IsGrayscale();

                bool ColorRangeContainsParam(HsvRangeSet cr)
                {
                    return param.IsCoveredBy(cr, isAchromatic);
                }

                if (colorRanges.Any(ColorRangeContainsParam))
                {
                    matchedColor = color;
                    return true;
                }
            }

            matchedColor = default(Color);
            return false;
        }

        /// <summary>
        /// Получить из текущего значения параметра выбранные цвета
        /// </summary>
        private IEnumerable<Color> getSelectedColors()
        {
            // A single range with brightness 0–0 counts as a clear parameter. It skips exact
            // matching and goes straight to the intersection test.
            var isClearParameter =
                Parameter.HsvRanges.Count == 1
                && Parameter.HsvRanges[0].BrightnessRange.Begin == 0
                && Parameter.HsvRanges[0].BrightnessRange.End == 0;

            if (!isClearParameter)
            {
                var result = new List<Color>();

                var areAllParamsMatched = true;

                // Every range must be covered by some color. One uncovered range drops the exact
                // result and falls back to getIntersectedColors. A color is added only once, even
                // when several ranges, such as Red's two sets, match it.
                foreach (var param in Parameter.HsvRanges)
                {
                    if (tryMatchParameter(param, out var color))
                    {
                        if (!result.Contains(color))
                            result.Add(color);
                    }
                    else
                    {
                        areAllParamsMatched = false;
                        break;
                    }
                }

                if (areAllParamsMatched)
                    return result;
            }

            return getIntersectedColors();
        }

        /// <summary>
        /// Получить список цветов, пересекающихся с текущими элементарными параметрами, проверяя все возможные
        /// цвета на пересечение.
        /// </summary>
        private IEnumerable<Color> getIntersectedColors()
        {
            // перечисляем всевозможные варианты цветов на пересечение, при этом учитывая возможное сдвижение яркости
            // из-за этого могут быть неконсистентности предустановленных наборов цветов
            var result = new List<Color>();

            // Each range is tested against every color after the brightness adjustment, and a
            // color is added once for each range that intersects it, so the list can hold repeats.
            foreach (var hsvRange in Parameter.HsvRanges)
            {
                var adjustedHsvRange = adjustBrightnessIfNeeded(hsvRange);

                foreach (var availableColor in _availableColors)
                {
                    var color = availableColor.Key;
                    var paramsList = availableColor.Value;
                    var isAchromatic = color.IsGrayscale();

                    bool IsIntersectsWithCurrentRange(HsvRangeSet cr)
                    {
                        var intersects = adjustedHsvRange.Intersects(cr, isAchromatic);
                        return intersects;
                    }

                    if (paramsList.Any(IsIntersectsWithCurrentRange))
                        result.Add(color);
                }
            }

            return result.ToList();
        }

        /// <summary>
        /// Keeps hue and saturation and replaces a 0–0 brightness with 0–1; any other range is
        /// returned as it is.
        /// </summary>
        private HsvRangeSet adjustBrightnessIfNeeded(HsvRangeSet original)
        {
            // Если параметр с максимальной темнотой - устанавливаем максимальную яркость,
            // чтобы правильно отработало пересечение\вложение (особенно для чёрного цвета)
            var brightnessRange = original.BrightnessRange;

            if (brightnessRange.Begin == 0 && brightnessRange.End == 0)
            {
                return new HsvRangeSet(
                    original.HueRange.Begin, original.HueRange.End,
                    original.SaturationRange.Begin, original.SaturationRange.End,
                    0, 1);
            }

            return original;
        }

        private void updateSelectedColors()
        {
            // Rebuilds the list from scratch: each checked button appends its sets in button
            // order, and each unchecked one removes any already added set equal to one of its own.
            // With only Red and Black checked, the list holds Red's two sets followed by Black's
            // one; with none checked it stays empty.
            Parameter.HsvRanges.Clear();
            _buttons.ForEach(button =>
            {
                if (button.IsChecked)
                {
                    Parameter.HsvRanges.AddRange(button.HsvRanges);
                    return;
                }

                Parameter.HsvRanges.RemoveAll(paramRange => button.HsvRanges.Any(paramRange.Equals));
            });
        }
    }
}
