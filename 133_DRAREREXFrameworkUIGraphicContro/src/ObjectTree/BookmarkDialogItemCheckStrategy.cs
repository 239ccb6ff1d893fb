/*
 * Decides, for a camera whose check state in an object tree is about to change, whether to return
 * true, using a fixed primary camera and, in the bookmark case, the user's bookmark permissions
 * and a list of locked camera names. The bookmark variant also consults permissions when a camera
 * is being checked, while the export variant only looks at unchecking the primary camera.
 */
using Norvivio.Bl.Security;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts.GraphicControls;

namespace DRAREREX.Framework.UI.GraphicControls.ObjectTree
{
    /// <summary>
    /// Provides strategy for BaseObjectTree items check.
    /// </summary>
    public class BookmarkDialogItemCheckStrategy : IItemCheckStrategy
    {
        private readonly ICameraAdapter _primaryCamera;
        private readonly string[] _lockedCameras;

        public BookmarkDialogItemCheckStrategy(ICameraAdapter primaryCamera, string[] lockedCameras)
        {
            _primaryCamera = primaryCamera;
            _lockedCameras = lockedCameras;
        }

        public bool ProcessCameraCheckedChanging(ICameraAdapter camera, bool isChecked)
        {
            // When checking, the result is true only if the user lacks bookmark create access.
            if (isChecked) return !SecurityPermissionChecker.CheckBookmarkAccess(EBookmarkAccess.BookmarkAccessCreate);

            // When unchecking, the primary camera always gives true; a null locked list leaves
            // that as the only true case, and a listed name only counts when the user lacks the
            // create-protect-edit-delete access.
            return (camera == _primaryCamera) ||
                (_lockedCameras != null
                && !SecurityPermissionChecker.CheckBookmarkAccess(EBookmarkAccess.BookmarkAccessCreateProtectEditDelete)
                && _lockedCameras.Contains(camera.Name));
        }
    }

    /// <summary>
    /// Provides strategy for BaseObjectTree items check.
    /// </summary>
    public class ExportDialogItemCheckStrategy : IItemCheckStrategy
    {
        private readonly ICameraAdapter _primaryCamera;

        public ExportDialogItemCheckStrategy(ICameraAdapter primaryCamera)
        {
            _primaryCamera = primaryCamera;
        }

        public bool ProcessCameraCheckedChanging(ICameraAdapter camera, bool isChecked)
        {
            // Interface-typed operands, so == compares references.
            return (!isChecked && camera == _primaryCamera);
        }
    }
}
