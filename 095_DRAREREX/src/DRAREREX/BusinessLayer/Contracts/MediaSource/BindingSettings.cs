/*
 * Settings used to bind a media source: the archives to read from, port parameters and a play
 * state.
 */
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;

using State = DRAREREX.BusinessLayer.Contracts.Domain.Component.PlayState;
using PortParams = DRAREREX.BusinessLayer.Contracts.MonitorContainer.Params;

namespace DRAREREX.BusinessLayer.Contracts.MediaSource
{
    public class BindingSettings
    {
        /// <summary>
        /// Assigned only in the constructors, so the sequence reference cannot change afterwards.
        /// </summary>
        public readonly IEnumerable<IArchiveDataSource> Archives;
        public PortParams PortParams;
        public State State;

        public BindingSettings(
            IArchiveDataSource archive = null,
            PortParams portParams = null,
            State state = State.None)
        {
            // A null archive gives an empty sequence rather than null; otherwise it becomes a
            // one-element list.
            Archives = archive == null ? Enumerable.Empty<IArchiveDataSource>() : new List<IArchiveDataSource> { archive };
            PortParams = portParams;
            State = state;
        }

        public BindingSettings(
            IEnumerable<IArchiveDataSource> archives,
            PortParams portParams,
            State state = State.None)
        {
            // Stored as passed, with no wrapping or null replacement, unlike the single-archive
            // constructor.
            Archives = archives;
            PortParams = portParams;
            State = state;
        }
    }
}
