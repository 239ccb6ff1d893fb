/*
 * Immutable description of a video filter (an id, a short name, a program string and numeric
 * parameters); Guard rejects each reference argument when it is null.
 */
namespace DRAREREX.System.Video.OpenGL.Model
{
    using Framework.UI.Contracts.GraphicControls.VideoFrame;
    using Framework.BaseUtils;

    public class VideoFilter : IVideoFilter
    {
        public VideoFilter(int id, string shortName, string program, double[] parameterList)
        {
            Id = id;
            ShortName = Guard.ArgumentNotNull(shortName, nameof(shortName));
            Program = Guard.ArgumentNotNull(program, nameof(program));
            ParameterList = Guard.ArgumentNotNull(parameterList, nameof(parameterList));
        }

        public int Id { get; }
        public string ShortName { get; }
        public string Program { get; }
        public double[] ParameterList { get; }

        /// <summary>
        /// Equality and hashing use only Id, so filters with the same id but different programs are
        /// equal, and any IVideoFilter implementation can match.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is IVideoFilter filter && filter.Id == Id;
        }

        public override int GetHashCode()
        {
            return Id;
        }

        public override string ToString()
        {
            return $"[VideoFilter]: short name - {ShortName}";
        }
    }
}
