/*
 * Contract for an archive model of rollback tracks keyed by short id: tracks are added with an
 * archive and an alert, removed, checked for, and given their own speed, position and range.
 */
using System;
using BusinessLogic = garvito.ngp.BusinessLayer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Model
{
    public interface IRollbackModel : ICommonArchiveModel, IDisposable
    {
        void AddTrack(short trackId, BusinessLogic.IArchive archive, DRAREREX.BusinessLayer.Contracts.LogicalObjects.IAlert alert);
        void RemoveTrack(short trackId);
        bool ContainsTrack(short trackId);

        void ChangeRollbackPlaySpeed(short trackId, PlaySpeed playSpeed);
        void ChangeRollbackPosition(short trackId, DateTime cursorPosition, bool useNearestPosition);
        void ChangeRollbackRange(short trackId, TimeRange range);
    }
}
