namespace DRAREREX.BusinessLayer.Contracts.MediaSource
{
    /// <summary>
    /// Unknown is first, so a default value means Unknown; the other members match AppDataType by
    /// name but not by number.
    /// </summary>
    public enum VmdaSourceType
    {
        Unknown, 
        Vmda, 
        HumanBone, 
        Mask
    }
}
