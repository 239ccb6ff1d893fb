// Stand-in for the AdvancedDataGridView tree grid control, which no registry serves. A TreeGridView is a
// DataGridView whose rows are nodes: each node's row follows its parent's, its first cell indented by its depth,
// and all nodes stay expanded. A click on an enabled check box cell sets the node and the enabled cells of its
// children alike, and each parent then shows whether any of its children is checked.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace AdvancedDataGridView
{
    public class TreeGridView : DataGridView
    {
        public TreeGridView()
        {
            Nodes = new TreeGridNodeCollection(this, null);
        }

        public TreeGridNodeCollection Nodes { get; private set; }

        public ImageList ImageList { get; set; }

        public bool ShowLines { get; set; }

        /// <summary>Checks each parent node whose children include a checked one and clears the others.</summary>
        public void UpdateParentNodesCheck(int columnIndex)
        {
            foreach (TreeGridNode node in Nodes)
                updateCheck(node, columnIndex);
        }

        private static bool updateCheck(TreeGridNode node, int columnIndex)
        {
            DataGridViewCell cell = node.Cells[columnIndex];
            if (node.Nodes.Count > 0)
            {
                bool anyChecked = false;
                foreach (TreeGridNode child in node.Nodes)
                    anyChecked |= updateCheck(child, columnIndex);
                cell.Value = anyChecked;
            }
            return cell.Value is bool && (bool)cell.Value;
        }

        protected override void OnCellContentClick(DataGridViewCellEventArgs e)
        {
            var cell = e.RowIndex < 0 ? null : Rows[e.RowIndex].Cells[e.ColumnIndex] as DataGridViewDisableCheckBoxCell;
            if (cell != null && cell.Enabled)
            {
                setCheck((TreeGridNode)Rows[e.RowIndex], e.ColumnIndex, !(cell.Value is bool && (bool)cell.Value));
                UpdateParentNodesCheck(e.ColumnIndex);
            }
            base.OnCellContentClick(e);
        }

        private static void setCheck(TreeGridNode node, int columnIndex, bool value)
        {
            var cell = node.Cells[columnIndex] as DataGridViewDisableCheckBoxCell;
            if (cell == null || !cell.Enabled)
                return;
            cell.Value = value;
            foreach (TreeGridNode child in node.Nodes)
                setCheck(child, columnIndex, value);
        }
    }

    public class TreeGridColumn : DataGridViewTextBoxColumn
    {
        public Image DefaultNodeImage { get; set; }
    }

    public class TreeGridNode : DataGridViewRow
    {
        internal TreeGridNode(TreeGridView grid, TreeGridNode parent)
        {
            Parent = parent;
            Nodes = new TreeGridNodeCollection(grid, this);
        }

        public TreeGridNode Parent { get; private set; }

        public TreeGridNodeCollection Nodes { get; private set; }

        public int ImageIndex { get; set; }

        internal int Level
        {
            get { return Parent == null ? 0 : Parent.Level + 1; }
        }

        /// <summary>The grid row of this node's last descendant, or its own.</summary>
        internal TreeGridNode LastRow
        {
            get { return Nodes.Count == 0 ? this : Nodes[Nodes.Count - 1].LastRow; }
        }
    }

    public class TreeGridNodeCollection : IEnumerable<TreeGridNode>
    {
        private readonly TreeGridView _grid;
        private readonly TreeGridNode _parent;
        private readonly List<TreeGridNode> _nodes = new List<TreeGridNode>();

        internal TreeGridNodeCollection(TreeGridView grid, TreeGridNode parent)
        {
            _grid = grid;
            _parent = parent;
        }

        public int Count
        {
            get { return _nodes.Count; }
        }

        public TreeGridNode this[int index]
        {
            get { return _nodes[index]; }
        }

        /// <summary>
        /// Adds a node after the last one of this collection, with copies of the given cells (value, style, and
        /// whether a check box is enabled).
        /// </summary>
        public TreeGridNode Add(params DataGridViewCell[] cells)
        {
            var node = new TreeGridNode(_grid, _parent);
            foreach (DataGridViewCell cell in cells)
            {
                var copy = (DataGridViewCell)cell.Clone();
                copy.Value = cell.Value;
                node.Cells.Add(copy);
            }
            node.Cells[0].Style.Padding = new Padding(16 * node.Level, 0, 0, 0);
            TreeGridNode previous = _nodes.Count > 0 ? _nodes[_nodes.Count - 1].LastRow : _parent;
            _nodes.Add(node);
            _grid.Rows.Insert(previous == null ? _grid.Rows.Count : previous.Index + 1, node);
            return node;
        }

        public void Clear()
        {
            foreach (TreeGridNode node in _nodes)
            {
                node.Nodes.Clear();
                _grid.Rows.Remove(node);
            }
            _nodes.Clear();
        }

        public IEnumerator<TreeGridNode> GetEnumerator()
        {
            return _nodes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class DataGridViewDisableCheckBoxColumn : DataGridViewCheckBoxColumn
    {
        public DataGridViewDisableCheckBoxColumn()
        {
            CellTemplate = new DataGridViewDisableCheckBoxCell();
        }
    }

    /// <summary>A check box cell that can be disabled: it is then drawn greyed and a click leaves it as it is.</summary>
    public class DataGridViewDisableCheckBoxCell : DataGridViewCheckBoxCell
    {
        public DataGridViewDisableCheckBoxCell()
        {
            Enabled = true;
        }

        public bool Enabled { get; set; }

        public override object Clone()
        {
            var cell = (DataGridViewDisableCheckBoxCell)base.Clone();
            cell.Enabled = Enabled;
            return cell;
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates elementState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            if (Enabled)
            {
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
                return;
            }
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle,
                paintParts & ~DataGridViewPaintParts.ContentForeground);
            var box = new Rectangle(cellBounds.X + (cellBounds.Width - 13) / 2, cellBounds.Y + (cellBounds.Height - 13) / 2, 13, 13);
            ControlPaint.DrawCheckBox(graphics, box, ButtonState.Inactive | (value is bool && (bool)value ? ButtonState.Checked : ButtonState.Normal));
        }
    }
}
