/*
 * Keeps the columns of a status board aligned by giving every text status view, and the board
 * title, one shared list of column widths. The widths are recomputed whenever the title changes
 * size, or when SetColumnWidth is called directly. Each pass rebuilds the view list from the
 * board's scrollable controls, asks every view for the widths it needs and fits them into the
 * title's usable width.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.Video.Contracts.Controls.Boards;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.StatusBoard
{
    public class ColumnWidthController : IDisposable
    {
        private const int MAX_ADDITIONAL_WIDTH = 30;

        private readonly IStatusBoard _board;
        private IList<IStatusViewText> _statusViews;

        public ColumnWidthController(IStatusBoard board)
        {
            _board = board.ArgumentNotNull(nameof(board));
            _board.Title.SizeChanged += title_BoundsChanged;
        }

        public void Clear()
        {
            _statusViews = null;
        }

        public void Dispose()
        {
            _board.Title.SizeChanged -= title_BoundsChanged;
            Clear();
        }

        public void SetColumnWidth()
        {
            fillStatusViews();
            if (_statusViews == null || _statusViews.Count <= 0)
            {
                return;
            }
            // The title is added only after the emptiness check, so a board with no text views
            // leaves even the title untouched. Once added, the title's own width requests count
            // toward each column's maximum, and it receives the same widths.
            _statusViews.Add(_board.Title);
            IList<int> widthForColumn = getWidthForColumn();

            foreach (IStatusViewText scrollableControl in _statusViews)
            {
                scrollableControl.SetWidth(widthForColumn);
            }
        }

        private void fillStatusViews()
        {
            _statusViews = _board.ScrollableControls
                .OfType<IStatusViewText>()
                .ToList();
        }

        private IList<int> getWidthForColumn()
        {
            List<int> result = new List<int>();

            List<IList<int>> widthRequestList = new List<IList<int>>();

            foreach (IStatusViewText statusView in _statusViews)
            {
                widthRequestList.Add(statusView.GetRequaredWidth().ToList());
            }

            int totalWidth = _board.Title.UsefulWidth;

            // The first view's request count fixes the number of columns, so every view must
            // report at least that many widths or the Max below indexes past its list.
            int columnCount = widthRequestList[0].Count;
            int occupiedWidth = 0;
            for (int columnIndex = 0; columnIndex < columnCount; columnIndex++)
            {
                // Each column may use at most an even share of what is still free, and takes only
                // what its widest view needs. With 300 usable, three columns and widest requests
                // of 50, 200 and 100: column 0 gets min(100, 50) = 50, column 1 gets min(125, 200)
                // = 125, column 2 gets min(125, 100) = 100, leaving 25.
                int remainingWidth = (totalWidth - occupiedWidth) / (columnCount - columnIndex);

                int required = widthRequestList.Max(wc => wc[columnIndex]);

                int width = Math.Min(remainingWidth, required);

                result.Add(width);

                occupiedWidth += width;
            }

            // Leftover width is spread over every column except the first, capped at 30 each. With
            // 80 left over and 5 columns, each of columns 1..4 gains 20. A board with a single
            // column gains nothing here.
            int additionalWidth = columnCount > 1 ? Math.Min((totalWidth - occupiedWidth) / (columnCount - 1), MAX_ADDITIONAL_WIDTH) : 0;
            // ReSharper disable once InvertIf
            if (additionalWidth > 0)
            {
                for (int columnIndex = 1; columnIndex < result.Count; columnIndex++)
                {
                    result[columnIndex] += additionalWidth;
                }
            }
            return result;
        }

        private void title_BoundsChanged(object sender, EventArgs e)
        {
            SetColumnWidth();
        }
    }
}
