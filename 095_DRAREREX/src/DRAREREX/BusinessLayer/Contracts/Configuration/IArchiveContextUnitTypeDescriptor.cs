/*
 * Describes an archive context unit; its settable members match the recording options of
 * IArchiveContextUnitFactory.Create, while ArchiveRef is read-only.
 */
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public interface IArchiveContextUnitTypeDescriptor : IUnitTypeDescriptor
    {
        string ArchiveRef { get; }
        string StreamingId { get; set; }
        bool ConstantRecording { get; set; }
        int BufferingTime { get; set; }
        int DayDepth { get; set; }
        double SpecificFps { get; set; }
        bool BindDetectorStoryboards { get; set; }
    }
}
