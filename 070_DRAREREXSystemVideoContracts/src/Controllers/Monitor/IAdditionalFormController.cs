namespace DRAREREX.System.Video.Contracts.Controllers.Monitor
{
    /// <summary>
    /// A monitor form other than the main one (an additional or external form).
    /// </summary>
    public interface IAdditionalFormController : IBaseFormController
    {
    }
}
