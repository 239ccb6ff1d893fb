/*
 * Owner-draws a TreeView's node text so that a search string stands out. Nodes passed to
 * SetTaggedNodes get a filled highlight behind the matching substring, and collapsed ancestors of
 * those nodes get a thick underline so that hidden matches still show. SetTaggedNodes replaces the
 * tagged set, precomputes the ancestor set, attaches the DrawNode handler only when the set is
 * non-empty, and forces a repaint. The handler reads these sets and the tagged string, and it
 * caches brushes by colour and text widths by string. Dispose detaches the handler and releases
 * the pens and brushes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel
{
    public class TaggedNodeDrawer : IDisposable
    {
        #region Fields

        private readonly TreeView _treeView;
        private readonly Brush _taggedBrush;
        private readonly Dictionary<Color, SolidBrush> _solidBrushes;
        private readonly Dictionary<string, int> _stringWidths;
        private readonly Pen _underlinePen;

        private string _taggedString;
        private HashSet<TreeNode> _nodes;
        private HashSet<TreeNode> _parentsOfTaggedNodes;

        #endregion

        #region Initialize / Dispose

        public TaggedNodeDrawer(TreeView treeView)
        {
            _nodes = new HashSet<TreeNode>();
            _parentsOfTaggedNodes = new HashSet<TreeNode>();
            _treeView = Guard.ArgumentNotNull(treeView, nameof(treeView));
            _treeView.DrawMode = TreeViewDrawMode.OwnerDrawText;

            _taggedBrush = new SolidBrush(OemUiTuning.TextHighlightColor);
            _solidBrushes = new Dictionary<Color, SolidBrush>();
            _stringWidths = new Dictionary<string, int>();
            // A 3-pixel pen gives the collapsed-ancestor underline its weight.
            _underlinePen = new Pen(OemUiTuning.TextHighlightColor, 3);
        }

        public void Dispose()
        {
            // Detaching first keeps later paints from using the brushes disposed below.
            _treeView.DrawNode -= treeView_DrawNode;

            _solidBrushes.ForEach(x => x.Value.Dispose());
            _solidBrushes.Clear();

            _stringWidths.Clear();
            _underlinePen.Dispose();
            _taggedBrush.Dispose();
        }

        #endregion

        #region Methods

        public void SetTaggedNodes(IList<TreeNode> nodes, string taggedString)
        {
            // Detaching before any re-attach means the handler is never attached twice across
            // repeated calls.
            _treeView.DrawNode -= treeView_DrawNode;
            // The cached widths belong to the previous tagged string and its prefixes, so the
            // cache starts empty for each new search.
            _stringWidths.Clear();

            _nodes = new HashSet<TreeNode>(Guard.ArgumentNotNull(nodes, nameof(nodes)));
            // Ancestors are computed once here, so each draw call needs only a set lookup instead
            // of a walk up the tree.
            _parentsOfTaggedNodes = collectParents(_nodes);

            if (_nodes.Any())
            {
                _treeView.DrawNode += treeView_DrawNode;
            }
            _taggedString = taggedString;
            _treeView.Invalidate();
        }

        #endregion

        #region Utility

        private void treeView_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            if (!e.Node.IsVisible)
            {
                return;
            }

            // An expanded ancestor already shows its tagged children, so only a collapsed one is
            // underlined. For example, with tagged node A/B/C, a collapsed A is underlined; if A
            // is expanded and B is collapsed, B is underlined instead.
            if (!e.Node.IsExpanded && containsTaggedNode(e.Node))
            {
                drawUnderline(e);
            }

            if (_nodes.Contains(e.Node))
            {
                drawTaggedBackground(e);
            }
            else
            {
                e.DrawDefault = true;
            }
        }

        private void drawUnderline(DrawTreeNodeEventArgs e)
        {
            e.Graphics.DrawLine(_underlinePen, new Point(e.Bounds.X, e.Bounds.Bottom - 2), new Point(e.Bounds.Right - 1, e.Bounds.Bottom - 2));
        }

        private void drawTaggedBackground(DrawTreeNodeEventArgs e)
        {
            // The match ignores case under the current culture. For example, "Camera 12" with the
            // tagged string "cam" gives index 0, so the prefix is empty.
            var taggedIndex = e.Node.Text.IndexOf(_taggedString, StringComparison.CurrentCultureIgnoreCase);
            if (taggedIndex < 0)
            {
                return;
            }

            var prefix = e.Node.Text.Substring(0, taggedIndex);
            var x = e.Bounds.X + getStringWidth(prefix, e.Graphics);
            var width = getStringWidth(_taggedString, e.Graphics) - 2;
            // Centres the text row inside the item. For example, an ItemHeight of 20 and a font
            // height of 14 give an offset of 3.
            var y = e.Bounds.Y + (_treeView.ItemHeight - _treeView.Font.Height) / 2;
            e.Graphics.FillRectangle(_taggedBrush, x, y + 1, width, e.Bounds.Height - 2);

            var foreColor = e.Node.ForeColor.IsEmpty ? _treeView.ForeColor : e.Node.ForeColor;
            var textBrush = e.Node.IsSelected ? SystemBrushes.Control : getSolidBrush(foreColor);
            // The whole text is drawn over the filled rectangle, so the highlight sits behind only
            // the matching part.
            e.Graphics.DrawString(e.Node.Text, _treeView.Font, textBrush, e.Bounds.X, y);
        }

        private bool containsTaggedNode(TreeNode node)
        {
            return _parentsOfTaggedNodes.Contains(node);
        }

        private static HashSet<TreeNode> collectParents(IEnumerable<TreeNode> nodes)
        {
            var removeDuplicates = new HashSet<TreeNode>();
            foreach (var node in nodes)
            {
                // Walks up the tree from each node. It stops at the first ancestor already in the
                // set, because the rest of that chain was added by an earlier node, so each shared
                // chain is walked only once.
                for (var parent = TreeNodeHelper.GetParent(node); parent != null; parent = TreeNodeHelper.GetParent(parent))
                {
                    if (!removeDuplicates.Add(parent))
                    {
                        break;
                    }
                }
            }

            return removeDuplicates;
        }

        private SolidBrush getSolidBrush(Color color)
        {
            // Brushes are created once per colour and kept until Dispose releases them.
            if (_solidBrushes.TryGetValue(color, out var brush))
            {
                return brush;
            }

            brush = new SolidBrush(color);
            _solidBrushes.Add(color, brush);
            return brush;
        }

        private int getStringWidth(string text, Graphics graphics)
        {
            if (_stringWidths.TryGetValue(text, out int stringWidth))
            {
                return stringWidth;
            }

            // Widths are rounded to whole pixels and cached by text alone.
            stringWidth = (int)Math.Round(graphics.MeasureString(text, _treeView.Font).Width);
            _stringWidths.Add(text, stringWidth);
            return stringWidth;
        }

        #endregion
    }
}
