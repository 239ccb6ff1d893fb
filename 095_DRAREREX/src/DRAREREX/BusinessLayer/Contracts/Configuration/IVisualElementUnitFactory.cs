namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    /// <summary>
    /// Unit factory of a detector's visual elements (its properties give the element types the detector takes).
    /// </summary>
    public interface IVisualElementUnitFactory : IUnitFactory
    {
    }
}
