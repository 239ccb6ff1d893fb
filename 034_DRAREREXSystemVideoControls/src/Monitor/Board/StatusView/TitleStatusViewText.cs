/*
 * Lays out a horizontal row of Title headers and tracks which one is selected, along with its sort
 * order. SetStatusInfo builds the row again only when the number of texts changes; otherwise it
 * relabels the existing headers in place. It then selects the header whose text matches the
 * requested title. A click on a header makes it the selection and raises TitleClicked with that
 * header's text and order. Width handling works by position: GetRequaredWidth reports one value
 * per header and SetWidth applies one value per header in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;

namespace DRAREREX.System.Video.Controls.Monitor.Board.StatusView
{
    public class TitleStatusViewText : Widget, ITitleStatusViewText
    {
        public event DataEventHandler<Pair<string, bool>> TitleClicked;

        public string SelectedTitle
        {
            get
            {
                if (_selectedTitle == null)
                {
                    return string.Empty;
                }

                return _selectedTitle.Text;
            }
        }

        public int UsefulWidth
        {
            get
            {
                // 2px - it's an offset between controls
                return Width - 2 * (Controls.Count - 1); 
            }
        }

        public bool IsAscendingOrder
        {
            get
            {
                if (_selectedTitle == null)
                {
                    // With no selection the order reports as ascending.
                    return true;
                }

                return _selectedTitle.IsAscendingOrder;
            }
        }

        public const string TITLE_SKIN_ID = "{3493148F-0937-462B-81A8-76405168F985}";

        private const int OFFSET = 2;

        private readonly IGraphicControlsFactory _factory;
        private readonly SpringLayout            _springLayout; 
        private Title                            _selectedTitle;
        

        public TitleStatusViewText(IGraphicControlRenderer renderer, IGraphicControlsFactory factory) : base(renderer, factory.LayerFactory)
        {
            _factory = Guard.ArgumentNotNull(factory, "factory");

            Layout = _springLayout = new SpringLayout();
        }

        public void Clear()
        {
            // The selection is cleared first, so the field never keeps a reference to a disposed
            // header.
            setSelectedTitle(null);

            foreach (IGraphicControl control in Controls)
            {
                control.Dispose();
            }

            _springLayout.DiscardConstraints();
            Controls.Clear();
        }

        public void SetStatusInfo(IEnumerable<string> info, string selectedTitle, bool isAscendingOrder)
        {
            // A true result means new headers were already built with these texts. False means the
            // count matched, so each existing header is relabelled by position.
            if (!tryCreateControls(info))
            {
                int i = 0;
                foreach (string text in info)
                {
                    (Controls[i] as Title).Text = text;
                    i++;
                }
            }

            // Matching is by exact text, and the first match wins. If nothing matches, the
            // selection is left as it was, which means none after a rebuild.
            Title title = Controls.OfType<Title>().FirstOrDefault(title1 => title1.Text == selectedTitle);

            if (title != null)
            {
                setSelectedTitle(title);
                // This is set after selecting, and the Title only swaps its image if the value
                // differs.
                title.IsAscendingOrder = isAscendingOrder;
            }
        }

        /// <summary>
        /// Widths are matched to headers by position, so the sequence must not hold more items than
        /// there are controls. Only the width changes; the height is kept.
        /// </summary>
        public void SetWidth(IEnumerable<int> widthCollection)
        {
            int i = 0;
            foreach (int width in widthCollection)
            {
                Controls[i].Size = new global::System.Drawing.Size(width, Controls[i].Height);
                i++;
            }
        }

        public IEnumerable<int> GetRequaredWidth()
        {
            IList<int> list = new List<int>();
            foreach (IGraphicControl graphicControl in Controls)
            {
                var title = graphicControl as Title;
                // An empty header reports 0.
                list.Add(title.GetRequiredWidth());
            }

            return list;
        }

        private bool tryCreateControls(IEnumerable<string> info)
        {
            // Example: 3 existing headers and 4 texts leads to Clear and then 4 new headers. 4
            // headers and 4 texts returns false. The sequence is enumerated twice, once to count
            // and once to build.
            if (Controls.Count != info.Count())
            {
                Clear();

                foreach (string text in info)
                {
                    var title = new Title(TITLE_SKIN_ID, _factory.CreateGraphicControlRenderer(), _factory);

                    title.Layer = Layer;
                    title.Text = text;
                    title.MouseClick += title_MouseClick;
                    Controls.Add(title);
                }

                setConstraints();

                return true;
            }

            return false;
        }

        private void title_MouseClick(object sender, ChainedMouseEventArgs e)
        {
            var title = sender as Title;

            // By the time this runs, Title has already flipped its own order if it was selected,
            // so the event carries the new direction.
            setSelectedTitle(title);
            if (title != null)
                onTitleClicked(title.Text, title.IsAscendingOrder);
        }

        private void setConstraints()
        {
            IGraphicControl previous = this;
            foreach (IGraphicControl control in Controls)
            {
                _springLayout.SetConstraint(Edge.VerticalCenter, control, 0, Edge.VerticalCenter, this);

                if (previous == this)
                {
                    // The first header starts at the container's left edge. Every later one starts
                    // OFFSET pixels after the right edge of the one before.
                    _springLayout.SetConstraint(Edge.Left, control, 0, Edge.Left, previous);
                }
                else
                {
                    _springLayout.SetConstraint(Edge.Left, control, OFFSET, Edge.Right, previous);
                }
                
                _springLayout.SetConstraint(Edge.Top, control, 0, Edge.Top, this);
                _springLayout.SetConstraint(Edge.Bottom, control, 0, Edge.Bottom, this);
                
                previous = control;
            }
        }

        private void onTitleClicked(string text, bool isAscendingOrder)
        {
            CallHelper.Call(TitleClicked, this, new Pair<string, bool>(text, isAscendingOrder));
        }

        private void setSelectedTitle(Title title)
        {
            if (_selectedTitle != null)
            {
                // The old header is deselected before the new one is marked. Passing the same
                // header turns it off and then on again, and passing null leaves no header
                // selected.
                _selectedTitle.IsSelected = false;
            }

            _selectedTitle = title;
            
            if (_selectedTitle != null)
            {
                _selectedTitle.IsSelected = true;
            }
        }

        public bool IsSelected { get; set; }

        public bool IsOdd { get; set; }

        public bool IsHovered { get; set; }
    }
}
