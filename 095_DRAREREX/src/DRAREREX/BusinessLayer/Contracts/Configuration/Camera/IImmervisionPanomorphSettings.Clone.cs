namespace DRAREREX.BusinessLayer.Contracts.Configuration.Camera
{
    public partial interface IImmervisionPanomorphSettings
    {
        /// <summary>
        /// A copy of these settings (111 PanomorphProperties saves a copy of the settings it keeps editing).
        /// </summary>
        IImmervisionPanomorphSettings Clone();
    }
}
