/*
 * Describes one camera's binding to an archive. It holds whether the camera is bound, its record
 * mode, detector storyboards, buffering time, day depth, frame rate and stream, each settable and
 * most paired with a choice list. Requests to bind a camera or to set an automatic write rule go
 * out as observables, and validation messages come as string pairs.
 */
using System;
using System.Threading.Tasks;

using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

using DRAREREX.BusinessLayer.Contracts.Configuration;
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    public interface ICameraToArchiveBindingTypeDescriptor : IBaseObjectDescriptor, IEditorBindable, IComparable<ICameraToArchiveBindingTypeDescriptor>
    {
        bool IsBound { get; set; }

        IVideoSourceUnitTypeDescriptor Camera { get; }

        /// <summary>
        /// RecordMode is typed object to match the object half of each RecordModeValues pair.
        /// </summary>
        object RecordMode { get; set; }

        bool BindDetectorStoryboards { get; set; }

        int BufferingTime { get; set; }

        int DayDepth { get; set; }

        double SpecificFps { get; set; }

        IObservableValue<IList<Pair<string, object>>> RecordModeValues { get; }

        IList<Pair<string, bool>> DetectorStoryboardsValues { get; }

        int StreamingId { get; set; }

        IList<Pair<string, double>> FpsValues { get; }

        IList<Pair<string, int>> CameraStreams { get; }

        IEnumerable<Pair<string, string>> ValidationSummary { get; }

        /// <summary>
        /// Each value is a named tuple of the archive unit and the camera's streaming descriptor.
        /// </summary>
        IObservable<(Norvivio.Bl.Config.Unit Archive, IVideoStreamingUnitTypeDescriptor Camera)> BindCameraToArchiveRequired { get; }

        IObservable<SetWriteArchiveAutomaticRuleEventArgs> SetWriteArchiveAutomaticRuleRequired { get; }

        Task SaveAsync();

        // The property cache's state, as 016's BaseObjectDescriptor keeps it (053's editor binds once it is filled)
        bool IsPropertyCollectionInitialized { get; }

        IObservable<System.Reactive.Unit> PropertiesInitialized { get; }
    }
}
