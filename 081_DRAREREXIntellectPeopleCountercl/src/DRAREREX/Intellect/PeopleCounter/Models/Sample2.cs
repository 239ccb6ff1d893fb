namespace DRAREREX.Intellect.PeopleCounter.Models
{
    /// <summary>
    /// Count of events of one source and one action over one averaging step.
    /// </summary>
    public class Sample2 : Sample1
    {
        public string Action { get; set; }
    }
}
