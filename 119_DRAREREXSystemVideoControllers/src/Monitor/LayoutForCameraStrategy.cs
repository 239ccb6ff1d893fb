/*
 * Picks the layout in which to show a camera. It takes the stored layout with the fewest cells
 * among those that have a cell bound to the camera adapter, or a newly created one when no layout
 * has such a cell.
 */
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;

namespace DRAREREX.System.Video.Controllers.Monitor
{
    public class LayoutForCameraStrategy : ILayoutForCameraStrategy
    {
        private readonly ILayoutManager _layoutManager;

        public LayoutForCameraStrategy(IBusinessLayerProvider businessProvider)
        {
            var provider = Guard.ArgumentNotNull(businessProvider, "businessProvider");
            _layoutManager = provider.LayoutManager;
        }

        public ILayout GetSuitableLayout(ICameraAdapter cameraAdapter)
        {
            // If 9-cell and 4-cell layouts both hold the camera, the 4-cell one wins; OrderBy is
            // stable, so among equal counts the first returned by SelectLayouts is taken.
            var suitableLayout = _layoutManager.SelectLayouts(layout => layout.Cells.FirstOrDefault(cell => cell.CameraAdapter == cameraAdapter) != null)
                .OrderBy(layout => layout.Cells.Count)
                .Select(layout => layout)
                .FirstOrDefault();
            return suitableLayout ?? _layoutManager.CreateOneKratorLayoutForCamera(cameraAdapter);
        }
    }   
}
