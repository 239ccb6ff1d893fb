namespace DRAREREX.Reporting.PeopleCounterPlugin.Models
{
    /// <summary>
    /// An action of a counter (in, out, both) as the action counter report offers it: Id keys the choice, Value is
    /// the action sent in the requests.
    /// </summary>
    public class Action : IAction
    {
        public string Id { get; set; }
        public int Index { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
        public string SourceDescriptorId { get; set; }
    }
}
