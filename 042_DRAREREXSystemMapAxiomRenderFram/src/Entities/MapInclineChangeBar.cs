/*
 * A HUD image entity with a repeating texture, built from its own material in the Hud1 render
 * queue, whose cursor is the vertical resize shape.
 */
using Axiom.Core;
using DRAREREX.System.Map.Contracts.Entities;
using System.Windows.Forms;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    class MapInclineChangeBar : ImageBase,
        IMapInclineChangeBar
    {
        const string MATERIAL_NAME = "MapInclineChangeBar";
                
        public MapInclineChangeBar(MapScene scene)
            : base(scene)
        {
            RepeatTexture = true;
            CreateEntity(MATERIAL_NAME, RenderQueueGroupID.Hud1);
            Cursor = Cursors.SizeNS;
        }
    }
}
