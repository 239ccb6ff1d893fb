using System;

using DRAREREX.BusinessLayer.Contracts.MediaSource;

namespace DRAREREX.BusinessLayer.Contracts.TimeCompressor
{
    /// <summary>
    /// Plays an archive span with the objects of a VMDA source compressed in time; the compressed
    /// video goes to VideoPort once SetRenderingParams has connected it.
    /// </summary>
    public interface ITimeCompressor : IDisposable
    {
        IVmdaSource VmdaSource { get; }

        int VideoPort { get; }

        void Resume();

        void Pause();

        void AdvanceFrame();

        void SetRenderingParams(int width, int height, int texture);

        void SetRenderingParams(int width, int height, int texture, int videoPort, int vmdaPort);
    }
}
