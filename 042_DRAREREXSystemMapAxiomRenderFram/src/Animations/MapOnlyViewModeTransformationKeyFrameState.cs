using System.Drawing;

namespace DRAREREX.System.Map.AxiomRenderFramework.Animations
{
   /// <summary>
   /// The scene's projection at one end of a MapOnlyViewModeTransformation.
   /// </summary>
   class MapOnlyViewModeTransformationKeyFrameState
   {
      public RectangleF XkratorProjection { get; set; }
      }
}
