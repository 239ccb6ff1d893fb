namespace DRAREREX.BusinessLayer.Contracts.MediaSource
{
    /// <summary>
    /// Has no Unknown member, so its values sit one lower than the same names in VmdaSourceType.
    /// </summary>
    public enum AppDataType
    {
        Vmda,
        HumanBone,
        Mask,
        // The four-character code's name (083 VideoMonitorModel)
        Hbon = HumanBone
    }
}
