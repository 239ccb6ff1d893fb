/*
 * Read-only video filter description: id, short name, program text and double parameters.
 */
namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame
{
    public interface IVideoFilter
    {
        int Id { get; }
        string ShortName { get; }
        string Program { get; }
        double[] ParameterList { get; }
    }
}
