namespace garvito.ngp.BusinessLayer.Global
{
    /// <summary>
    /// The name of a global object of the domain (a group, a time zone) as it is shown.
    /// </summary>
    public class Name
    {
        public string Short { get; set; }
    }
}
