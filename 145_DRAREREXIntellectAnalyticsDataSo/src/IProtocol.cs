namespace DRAREREX.Intellect.Analytics.DataSource
{
    /// <summary>
    /// What the PROTOCOL entity and the PROTOCOL views of the model have in common: the object
    /// type, the object id and the action of an event row.
    /// </summary>
    public interface IProtocol
    {
        string objtype { get; set; }
        string objid { get; set; }
        string action { get; set; }
    }
}
