/*
 * Button tied to one vertex of its parent Line by an index fixed at construction. Double-clicking
 * it, or right-clicking it, removes that vertex from the line once the base class has handled the
 * event.
 */
namespace DRAREREX.System.Map.AxiomRenderFramework.Entities;

using global::System.Drawing;
using global::System.Windows.Forms;
using DRAREREX.Framework.Utility;

internal class LineChangeButton : BaseChangeButton
{
    public LineChangeButton(MapScene scene, int index) :
        base(scene)
    {
        Index = index;
        Link.Billboard.LocationOffset = new PointF(-0.5f, -0.1f);
    }
    
    public int Index
    {
        get;
    }

    public Line? Line
    {
        get
        {
            // Null when there is no parent or the parent is not a Line.
            return Parent as Line;
        }
    }

    public override void ProcessMouseDoubleClick(ChainedMouseEventArgs e)
    {
        base.ProcessMouseDoubleClick(e);
        Line!.RemoveVertex(Index);
    }

    public override void ProcessMouseClick(ChainedMouseEventArgs e)
    {
        base.ProcessMouseClick(e);
        if (e.Button == MouseButtons.Right)
        {
            this.Line!.RemoveVertex(Index);
        }
    }
}
