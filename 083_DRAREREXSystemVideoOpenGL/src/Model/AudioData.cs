/*
 * Immutable record that ties an NGP viewport id to the media source group and the
 * source-to-monitor binding opened for it.
 */
using DRAREREX.Framework.BaseUtils;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Video.OpenGL.Model
{
    // Класс для хранения данных по открытым путям в NGP в разрезе источников
    internal class AudioData
    {
        public int NgpViewportId { get; private set; }
        public IMediaSourceGroup SourceGroup { get; private set; }
        public ISourceToMonitorBinding SourceBinding { get; private set; }

        /// <summary>
        /// The group and the binding pass through the null guard, while the viewport id is stored
        /// without any range check.
        /// </summary>
        public AudioData(int ngpViewportId, IMediaSourceGroup sourceGroup, ISourceToMonitorBinding sourceBinding)
        {
            NgpViewportId = ngpViewportId;
            SourceGroup = Guard.ArgumentNotNull(sourceGroup, "sourceGroup");
            SourceBinding = Guard.ArgumentNotNull(sourceBinding, "sourceBinding");
        }
    }
}
