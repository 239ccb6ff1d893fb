namespace DRAREREX.BusinessLayer.Contracts.DeadlineService
{
    /// <summary>
    /// The kind of a server call, by which its deadline is chosen.
    /// </summary>
    public enum EServiceOpertions
    {
        Default,
        Unknown,
        Short,
        Long,
        LongRequest,
        Ping,
        Start,
        Streaming,
        Get,
        GetOperation,
        Read,
        ReadObject,
        List,
        Search,
        Write,
        Add,
        Edit,
        Update,
        Modify,
        ModifyOperation,
        CreateOrUpdate,
        Delete,
        Manage,
        ExecOperation,
        ChangeConfig,
        Configuration,
        GrpcServiceRequest,
        HeatMaps,
        ClearJournal,
        SetLoggingLevel,
        TryAddNode,
        DropNode,
        UpdateStateControl,
        BusinessLayer_SetObjectsMembership
    }
}
