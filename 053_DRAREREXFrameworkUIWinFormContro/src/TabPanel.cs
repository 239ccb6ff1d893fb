using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls
{
    /// <summary>
    /// Sides of a control on which a line is drawn.
    /// </summary>
    [Flags]
    public enum BorderOptions
    {
        None = 0,
        Bottom = 1,
        Top = 2
    }

    /// <summary>
    /// A row of tabs, one label per item in a column of equal width. Clicking a tab raises ItemClicked with the
    /// item's tag; the active tab (SetActiveItem) is shown in bold.
    /// </summary>
    public class TabPanel : TableLayoutPanel
    {
        public event DataEventHandler<object> ItemClicked;

        public BorderOptions Borders { get; set; }

        public IEnumerable<Label> Labels
        {
            get { return Controls.OfType<Label>(); }
        }

        public void SetItems<T>(IEnumerable<T> items, Func<T, string> getText, Func<T, object> getTag)
        {
            var list = items.ToList();
            RowCount = 1;
            ColumnCount = list.Count;
            for (var i = 0; i < list.Count; i++)
            {
                ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f / list.Count));
                var label = new Label
                {
                    Text = getText(list[i]),
                    Tag = getTag(list[i]),
                    Dock = DockStyle.Fill,
                    TextAlign = ContentAlignment.MiddleCenter,
                    Margin = Padding.Empty
                };
                label.Click += (s, e) => CallHelper.Call(ItemClicked, this, ((Label)s).Tag);
                Controls.Add(label, i, 0);
            }
        }

        public void SetActiveItem(object tag)
        {
            foreach (var label in Labels)
                label.Font = new Font(Font, Equals(label.Tag, tag) ? FontStyle.Bold : FontStyle.Regular);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if ((Borders & BorderOptions.Bottom) != 0)
                e.Graphics.DrawLine(SystemPens.ControlDark, 0, Height - 1, Width, Height - 1);
            if ((Borders & BorderOptions.Top) != 0)
                e.Graphics.DrawLine(SystemPens.ControlDark, 0, 0, Width, 0);
        }
    }
}
