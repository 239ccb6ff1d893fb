using System;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.Nbl;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Video.Contracts.Model
{
    /// <summary>
    /// Параметры группы источников для работы с несколькими архивами.
    /// </summary>
    public interface IMultiArchiveGroupParams : IDisposable
    {
        /// <summary>
        /// Группа источников медиаданных.
        /// </summary>
        IMediaSourceGroup Group { get; }

        /// <summary>
        /// Итератор по архиву.
        /// </summary>
        INblArchiveIterator Iterator { get; set; }
    }
}
