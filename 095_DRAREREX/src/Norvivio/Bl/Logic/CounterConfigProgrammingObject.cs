namespace Norvivio.Bl.Logic
{
    /// <summary>
    /// A people counter is one of the programming objects the macro editor's tree shows beside the macros (133
    /// TreeBuilder); the message has no domain: the client keeps the domain it asked for the counter (017
    /// DomainServiceProxy.GetCounter), as it does a macro's.
    /// </summary>
    public sealed partial class CounterConfig : IProgrammingObject
    {
        public string Domain { get; set; }
    }
}
