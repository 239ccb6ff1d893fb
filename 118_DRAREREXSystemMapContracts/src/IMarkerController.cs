/*
 * Disposable marker controller that covers state refresh, removal from the scene, the context menu
 * and relative position, plus a check against a camera name.
 */
using System;
using System.Drawing;
using Axiom.Math;

namespace DRAREREX.System.Map.Contracts
{
    public interface IMarkerController : IDisposable
    {
        bool IsRelatedToComponent(string cameraName);

        void UpdateMarkerState();

        void RemoveMarkerFromScene();

        void ShowContextMenu(Point mouseLocation);
        void SetRelativePosition(Vector3 relativePosition);
    }
}
