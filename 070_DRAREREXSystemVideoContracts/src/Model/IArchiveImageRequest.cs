/*
 * Describes a request for one archive image: an identifier, the camera and its video channel, the
 * archives to read from, and the time position. IImageResult pairs it with the returned content.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.System.Video.Contracts.Model
{
    public interface IArchiveImageRequest
    {
        Guid Id { get; }
        string VideoChannel { get; }
        ICameraAdapter Camera { get; }
        IArchiveDataSource[] Archives { get; }
        DateTime Position { get; }
    }
}
