/*
 * Implemented by anything that can report whether its values were edited.
 */
namespace DRAREREX.Application.LogRotateService
{
    public interface ISettingsChanges
    {
        bool HasChanges { get; }
    }
}
