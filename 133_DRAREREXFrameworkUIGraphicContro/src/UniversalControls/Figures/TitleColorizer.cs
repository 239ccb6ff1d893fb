/*
 * Renders a list of title strings into one fixed-size bitmap, colouring keyword matches and
 * highlighting search text, with each character drawn over a one-pixel black shadow. When there
 * are more titles than fit, only the last ones are drawn, starting at the top padding. Character
 * images are cached statically across instances; whole-row images are cached per instance by text
 * and dropped whenever the background, text format or search text changes. Nothing is drawn until
 * Visible is true; reading Bitmap sets it, which runs recreate (measure the row height, build the
 * empty row) and a background update. TitleColorizerExtension supplies the literal, optionally
 * case-insensitive match finder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Titles;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using garvito.ngp.mmss.Monitor;
using DRAREREX.Framework.UI.Component;
using KeyWord = Norvivio.Bl.Primitive.KeyWords.Types.KeyWord;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Figures
{
    public class TitleColorizer : IDisposable
    {
        /// <summary>
        /// Static and shared by all instances; the shown code only ever adds entries, keyed by the
        /// string built in getCharBitmap.
        /// </summary>
        private static Dictionary<string, FastBitmap> _charImageCache = new Dictionary<string, FastBitmap>();

        /// <summary>
        /// Measured only to get the height of one text row.
        /// </summary>
        private const string DEFAULT_STRING = "W";

        private readonly Bitmap _bitmap;
        private readonly Graphics _graphics;
        private bool _visible;
        /// <summary>
        /// Top padding is where the first row starts; left padding is the x offset of every row.
        /// </summary>
        private Padding _padding = new Padding(5);
        /// <summary>
        /// A strip one row high and the full bitmap width, filled with the active background; used
        /// to blank unused rows and the tail of each row. It is rebuilt in recreate.
        /// </summary>
        private FastBitmap _emptyRow ;
        private int _singleStringHeight;
        /// <summary>
        /// The number of whole rows that fit below the top padding; it decides which titles are
        /// skipped.
        /// </summary>
        private int _fullVisibleRowCount;

        private string[] _titles = Array.Empty<string>();
        private Dictionary<string, FastBitmap>  _rowBitmapCache = new Dictionary<string, FastBitmap>();
        private const int SHADOW_OFFSET = 1;
        private readonly StringFormat _drawFormat;
        private readonly SolidBrush _backgroundBrush;
        private SolidBrush _currentActiveBackgroundBrush;
        private readonly SolidBrush _searchTextBackgroundBrush;
        private readonly SolidBrush _shadowFontBackgroundBrush;
        private TitleTextFormat _textFormat;
        private Font _font;

        /// <summary>
        /// The number of rows drawn by the previous fillBitmap, so the next one can blank rows it
        /// no longer uses.
        /// </summary>
        private int _lastVisibleRowCount;
        private ITitleColorizerEditor _editor;
        private string _searchText;

        public TitleColorizer(Size size, ITitleColorizerEditor editor)
        {
            _editor = editor;
            _bitmap = new Bitmap(size.Width, size.Height);
            _graphics = Graphics.FromImage(_bitmap);
            // SourceCopy makes fills replace pixels, alpha included, instead of blending with
            // earlier content.
            _graphics.CompositingMode = CompositingMode.SourceCopy;

            _drawFormat = new StringFormat(StringFormat.GenericTypographic);
            // Trailing spaces are measured so a single space character gets a real width in
            // getCharBitmap.
            _drawFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
            _backgroundBrush = new SolidBrush(_editor.BackColorOpacity);
            // Begins as the base colour and is swapped in updateActiveBackground when a visible
            // title has a keyword with a background colour.
            _currentActiveBackgroundBrush = new SolidBrush(_editor.BackColorOpacity);
            _searchTextBackgroundBrush = new SolidBrush(_editor.SearchTextBackColorOpacity);
            _shadowFontBackgroundBrush = new SolidBrush(Color.Black);
        }

        /// <summary>
        /// Cached rows have the search highlight baked in, so a new search text drops them.
        /// </summary>
        public string SearchText
        {
            get => _searchText;
            set
            {
                if (_searchText != value)
                {
                    _searchText = value;
                    _rowBitmapCache.Values.ForEach(o => o.Dispose());
                    _rowBitmapCache.Clear();
                }
            }
        }

        private void fillBackground()
        {
            _graphics.FillRectangle(_currentActiveBackgroundBrush, new Rectangle(0, 0, _bitmap.Width, _bitmap.Height));
        }

        public void Dispose()
        {
            _bitmap.Dispose();
            _drawFormat.Dispose();
            _backgroundBrush.Dispose();
            _currentActiveBackgroundBrush.Dispose();
            _searchTextBackgroundBrush.Dispose();
            _shadowFontBackgroundBrush.Dispose();
            _graphics.Dispose();
            _rowBitmapCache.Values.ForEach(o => o.Dispose());
            _emptyRow?.Dispose();
            _font?.Dispose();
        }

        public Bitmap Bitmap
        {
            get
            {
                // The first read turns rendering on, which triggers recreate and a background
                // update before the bitmap is returned.
                if (!Visible)
                {
                    Visible = true;
                }

                return _bitmap;
            }
        }

        private void recreate()
        {
            fillBackground();
            // Before SetTitles there is no font; the titles are then still empty, so update only
            // clears the background.
            if (_textFormat != default(TitleTextFormat))
            {
                _graphics.TextRenderingHint = TextToBitmapConverter.TextRenderingHint;
                // Example: if "W" measures 18.4 px high, rows are 18 px, and a 200 px bitmap with
                // top padding 5 holds floor(195 / 18) = 10 full rows.
                _singleStringHeight = (int) Math.Round(_graphics.MeasureString(DEFAULT_STRING, _font, new PointF(0, 0), _drawFormat).Height);
                _fullVisibleRowCount = (int) Math.Floor((_bitmap.Height - _padding.Top ) / (double)_singleStringHeight);
                _emptyRow?.Dispose();
                Bitmap emptyRowBitmap = new Bitmap(_bitmap.Width, _singleStringHeight);
                using (Graphics g = Graphics.FromImage(emptyRowBitmap))
                {
                    g.FillRectangle(_currentActiveBackgroundBrush, new Rectangle(0, 0, emptyRowBitmap.Width, emptyRowBitmap.Height));
                }
                _emptyRow = new FastBitmap(emptyRowBitmap, true);
            }

            update();
        }


        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                // Hiding only clears the flag; the bitmap keeps its last content and nothing is
                // redrawn until it is shown again.
                if (_visible == value)
                {
                    return;
                }

                _visible = value;
                if (value)
                {
                    recreate();
                    updateActiveBackground();
                }
            }
        }

        public bool SetTitles(string[] values, TitleTextFormat textFormat)
        {
            // The same titles in the same order with an equal format returns false without
            // redrawing. values must not be null, because SequenceEqual is called on it.
            if (_titles.SequenceEqual(values) && _textFormat == textFormat)
            {
                return false;
            }

            // Cached rows have the old font and keyword colours baked in.
            if (_textFormat != textFormat)
            {
                _rowBitmapCache.Values.ForEach(o => o.Dispose());
                _rowBitmapCache.Clear();
            }

            _titles = values;
            _textFormat = textFormat;
            _font?.Dispose();
            // The style flags have the desktop font style's values.
            _font = new Font(textFormat.Font.Name, textFormat.Font.Size, (FontStyle)textFormat.Font.Style);
            // While hidden, the redraw is deferred until Visible becomes true.
            if (Visible)
            {
                updateActiveBackground();
            }
            return true;
        }

        private void updateActiveBackground()
        {
            // The background depends on which titles are visible and their keywords, so it is
            // recomputed on every redraw.
            Color color = getBackgroundColor();

            // A new colour invalidates every cached row and the empty strip, so recreate rebuilds
            // them and redraws; an unchanged colour needs only a redraw.
            if (_currentActiveBackgroundBrush.Color != color)
            {
                _currentActiveBackgroundBrush.Dispose();
                _currentActiveBackgroundBrush = new SolidBrush(color);
                _rowBitmapCache.Values.ForEach(o => o.Dispose());
                _rowBitmapCache.Clear();
                recreate();
            }
            else
            {
                update();
            }
        }

        private void update()
        {
            fillBitmap(_titles);
        }

        private Color getBackgroundColor()
        {
            // Without keywords, the base colour is used.
            if (_textFormat.KeyWords.IsNullOrEmpty())
            {
                return _backgroundBrush.Color;
            }

            // Visible titles are scanned from the bottom row upward, and keywords in list order;
            // the first match whose background is enabled picks the colour.
            foreach (string str in _titles.Skip(firstVisibleIndex).Reverse())
            {
                foreach (KeyWord keyWord in _textFormat.KeyWords.Where(word => !word.Text.IsNullOrEmpty() && word.ColorBackgroundEnabled))
                {
                    if (str.IndexOfAll(keyWord.Text, keyWord.IsCaseSensitive).ToArray().Any())
                    {
                        return _editor.GetBackColorOpacity((Color)keyWord.ColorBackground);
                    }
                }
            }

            return _backgroundBrush.Color;
        }

        private FastBitmap getCharBitmap(string charString, Pair<Color, SolidBrush> color)
        {
            // Key: character, font name, font size rounded to a whole number (11.6 and 12.4 both
            // give 12), text colour and background colour.
            string identifier = String.Format("{0}_{1}_{2}_{3}_{4}", charString, _textFormat.Font.Name, Convert.ToString((int)Math.Round(_textFormat.Font.Size)), Convert.ToString(color.First.ToArgb()), Convert.ToString(color.Second.Color.ToArgb()));
            FastBitmap result;
            if (!_charImageCache.TryGetValue(identifier, out result))
            {
                SizeF size = _graphics.MeasureString(charString, _font, new PointF(0, 0), _drawFormat);
                int bitmapWidth = (int) Math.Round(size.Width);
                // An italic cell is widened by 3 pixels so the slanted glyph has room beyond its
                // measured width.
                if (_font.Italic)
                {
                    bitmapWidth += 3;
                }
                // At least 1 pixel, since a Bitmap cannot have zero width.
                bitmapWidth = Math.Max(1, bitmapWidth);
                int bitmapHeight = (int) Math.Round(size.Height);
                Bitmap bitmap = new Bitmap(bitmapWidth, bitmapHeight);
                using (SolidBrush brush = new SolidBrush(color.First))
                {
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        // Fill the cell with its background, then draw the black shadow offset by
                        // one pixel, then the glyph at the origin on top.
                        g.FillRectangle(color.Second, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
                        g.TextRenderingHint = TextToBitmapConverter.TextRenderingHint;
                        g.DrawString(charString, _font, _shadowFontBackgroundBrush, new PointF(SHADOW_OFFSET, SHADOW_OFFSET), _drawFormat);
                        g.DrawString(charString, _font, brush, new PointF(0, 0), _drawFormat);
                    }
                }
                // The static cache owns the new bitmap from here on.
                result = new FastBitmap(bitmap, true);
                _charImageCache.Add(identifier, result);
            }

            return result;
        }

        private FastBitmap getRowBitmap(string str, Pair<Color, SolidBrush>[] colors)
        {
            FastBitmap fastRowBitmap;
            // Rows are cached by text alone; a change of colours (background, text format or
            // search text) drops the cache first.
            if (!_rowBitmapCache.TryGetValue(str, out fastRowBitmap))
            {
                List<FastBitmap> charBitmaps = new List<FastBitmap>();
                // colors holds one entry per character of str, so i indexes both.
                for (int i = 0; i < colors.Length; i++)
                {
                    string charString = str.Substring(i, 1);
                    charBitmaps.Add(getCharBitmap(charString, colors[i] )) ;
                }

                // The row is at least as wide as the target bitmap, so it covers the whole line,
                // and as tall as its tallest character cell.
                Bitmap bitmap = new Bitmap(Math.Max(_bitmap.Width, charBitmaps.Sum(o => o.Size.Width)), charBitmaps.Max(o => o.Size.Height));
                fastRowBitmap = new FastBitmap(bitmap, true);
                // Cached before filling; the row cache owns it and disposes it on the next flush.
                _rowBitmapCache.Add(str, fastRowBitmap);
                int xOffset = 0;
                charBitmaps.ForEach(o =>
                                    {
                                        o.CopyTo(fastRowBitmap, new Point(xOffset, 0));
                                        xOffset += o.Size.Width;
                                    });

                // The unused right part of the row is filled from the empty strip so it shows the
                // background colour.
                if (xOffset < bitmap.Width)
                {
                    _emptyRow.CopyTo(fastRowBitmap, new Point(xOffset, 0));
                }
            }

            return fastRowBitmap;
        }

        private int firstVisibleIndex
        {
            get
            {
                int stringHeight = _singleStringHeight* _titles.Length;
                float paddingTop = _padding.Top;
                int visibleHeight = (_fullVisibleRowCount * _singleStringHeight);

                // Example: 15 titles, 18 px rows, 10 full rows, top padding 5. Total height 270,
                // visible 180, hidden 90, so paddingTop is 5 − 90 = −85 and |−85| / 18 ≈ 4.72
                // rounds to 5, showing the last 10 titles. When all titles fit, 5 / 18 rounds to
                // 0.
                int invisibleHeight = stringHeight - visibleHeight;

                if (invisibleHeight > 0)
                {
                    paddingTop = paddingTop - invisibleHeight;
                }

                return (int)Math.Round(Math.Abs(paddingTop)/_singleStringHeight);
            }
        }

        private void fillBitmap(string[] values)
        {
            // An empty list drops all cached rows and leaves only the background.
            if (!values.Any())
            {
                clear();
                return;
            }
            
            // Drops cached rows whose text is no longer among the titles, so the cache tracks the
            // current list.
            string[] keysToRemove = _rowBitmapCache.Keys.Where(o => !values.Contains(o)).ToArray();
            foreach (var key in keysToRemove)
            {
                _rowBitmapCache[key].Dispose();
                _rowBitmapCache.Remove(key);
            }
            using (FastBitmap backgroundBitmap = new FastBitmap(_bitmap, false))
            {
                // Rows start at the top padding and step down by one row height each.
                int yOffset = _padding.Top;
                foreach (string str in values.Skip(firstVisibleIndex))
                {
                    // Default: every character in the font colour on the active background.
                    Pair<Color, SolidBrush>[] colors = Enumerable.Repeat(new Pair<Color, SolidBrush>((Color)_textFormat.Font.Color, _currentActiveBackgroundBrush), str.Length).ToArray();
                    if (_textFormat.KeyWords != null)
                    {
                        foreach (KeyWord keyWord in _textFormat.KeyWords.Where(o => !o.Text.IsNullOrEmpty()))
                        {
                            int[] indexes = str.IndexOfAll(keyWord.Text, keyWord.IsCaseSensitive).ToArray();
                            // A full-string keyword recolours the whole title. Keywords apply in
                            // list order, so a later match overwrites earlier colours.
                            if (indexes.Any() && keyWord.IsForFullString)
                            {
                                colors =Enumerable.Repeat(new Pair<Color, SolidBrush>((Color)keyWord.Color, _currentActiveBackgroundBrush), str.Length).ToArray();
                            }
                            else
                            {
                                // Otherwise only the matched characters take the keyword colour.
                                foreach (int index in indexes)
                                {
                                    for (int i = index; i < index + keyWord.Text.Length; i++)
                                    {
                                        colors[i] = new Pair<Color, SolidBrush>((Color)keyWord.Color, _currentActiveBackgroundBrush);
                                    }
                                }
                            }
                        }
                    }

                    // The search highlight is applied last and matches case-insensitively, so it
                    // overrides keyword colours: font colour on the search background.
                    if (!string.IsNullOrEmpty(SearchText))
                    {
                        int[] searchIndexes = str.IndexOfAll(SearchText, false).ToArray();
                        foreach (int index in searchIndexes)
                        {
                            for (int i = index; i < index + SearchText.Length; i++)
                            {
                                colors[i] = new Pair<Color, SolidBrush>((Color)_textFormat.Font.Color, _searchTextBackgroundBrush);
                            }
                        }
                    }

                    // An empty title draws nothing but still uses up a row.
                    if (!string.IsNullOrEmpty(str))
                    {
                        FastBitmap rowBitmap = getRowBitmap(str, colors);
                        rowBitmap.CopyTo(backgroundBitmap, new Point(_padding.Left, yOffset));
                    }

                    yOffset += _singleStringHeight;
                }

                // Example: 8 rows were drawn last time and 5 now, so the 3 rows below are blanked
                // with the empty strip.
                int visibleRowCount = values.Length - firstVisibleIndex;
                int rowsToDelete = _lastVisibleRowCount - visibleRowCount;

                for (int i = 0; i < rowsToDelete; i++)
                {
                    _emptyRow.CopyTo(backgroundBitmap, new Point(_padding.Left, yOffset));
                    yOffset += _singleStringHeight;

                }

                _lastVisibleRowCount = visibleRowCount;
            }
        }

        /// <summary>
        /// Resets to an empty state: disposes the cached rows, paints the background and forgets
        /// the drawn row count.
        /// </summary>
        private void clear()
        {
            _rowBitmapCache.ForEach(o => o.Value.Dispose());
            _rowBitmapCache.Clear();
            fillBackground();
            _lastVisibleRowCount = 0;
        }
    }

    internal static class TitleColorizerExtension
    {
        /// <summary>
        /// The substring is escaped so it matches literally. The result is the start index of each
        /// non-overlapping match, so "aa" in "aaa" gives only 0. It is evaluated lazily, and
        /// callers materialise it with ToArray.
        /// </summary>
        public static IEnumerable<int> IndexOfAll(this string sourceString, string subString, bool isCaseSensitive)
        {
            string pattern = Regex.Escape(subString);
            RegexOptions options = isCaseSensitive ? RegexOptions.None : RegexOptions.IgnoreCase;
            return Regex.Matches(sourceString, pattern, options).Cast<Match>().Select(m => m.Index);
        }
    }
}
