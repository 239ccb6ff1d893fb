/*
 * Builds an archive context unit from an archive, a stream and a camera reference; each recording
 * option defaults to off or zero.
 */
using Norvivio.Bl.Config;
using System.ComponentModel;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public interface IArchiveContextUnitFactory : IUnitFactory, INotifyPropertyChanged
    {
        Unit Create(string archive, string streaming, string cameraRef, bool constantRecording = false,
            int prerecordMs = 0, int dayDepth = 0, double specificFps = 0, bool bindDetectorStoryboards = false);
    }
}
