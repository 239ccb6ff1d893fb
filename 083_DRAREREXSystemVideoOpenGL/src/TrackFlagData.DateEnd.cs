using System;

namespace DRAREREX.System.Video.OpenGL
{
    public partial class TrackFlagData
    {
        /// <summary>
        /// A flag marks one moment: it ends where it begins.
        /// </summary>
        public DateTime DateEnd => Date;
    }
}
