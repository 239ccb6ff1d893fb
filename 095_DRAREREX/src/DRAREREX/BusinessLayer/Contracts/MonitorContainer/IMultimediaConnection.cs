/*
 * Metadata and video-size operations that live and archive connections share, each addressed by
 * viewport.
 */
using System;

namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer
{
    public interface IMultimediaConnection : IDisposable
    {
        void AddMetadata(IVideoMetadata data);
        void RemoveMetadata(int viewport);
        void SetMetadataParams(int viewport, Params param);
        void SetVideoSize(int viewport, VideoRenderToTextureParams param);
    }
}
