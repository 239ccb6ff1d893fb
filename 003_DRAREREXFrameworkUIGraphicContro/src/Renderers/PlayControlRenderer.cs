/*
 * Renderer for play controls whose Draw issues no drawing commands; any other output comes from
 * inherited GraphicControlRenderer members.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers
{
    /// <summary>
    /// <see cref="PlayControl"/> render
    /// </summary>
    public class PlayControlRenderer : GraphicControlRenderer, IPlayControlRenderer
    {        
        #region Public Methods
                
        public void Draw(IPlayControl playControl)
        {
        }

        #endregion
    }
}
