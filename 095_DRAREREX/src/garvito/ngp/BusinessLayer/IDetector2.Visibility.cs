namespace garvito.ngp.BusinessLayer
{
    public partial interface IDetector2
    {
        /// <summary>
        /// False for a detector the user is not shown (older business layer; 119 EventInitiatorFilterController
        /// leaves it out of its initiator tree).
        /// </summary>
        bool IsVisible { get; }
    }
}
