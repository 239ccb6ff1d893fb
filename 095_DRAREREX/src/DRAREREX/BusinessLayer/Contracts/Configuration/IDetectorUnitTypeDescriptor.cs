/*
 * Describes a detector bound to a camera and stream, with its media type and type name, and
 * accepts visual elements.
 */
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public interface IDetectorUnitTypeDescriptor: IUnitTypeDescriptor
    {
        string CameraRef { get; }
        string StreamingId { get; }
        DetectorMediaType MediaType { get; }
        string TypeName { get; }

        void AddVisualElement(IVisualElementUnitTypeDescriptor visualElement);
    }
}
