namespace DRAREREX.System.MomentQuest.Contract.Criterion
{
    /// <summary>
    /// Formatter of the direction parameter; Advanced selects the averaged-centre form of the
    /// direction constraint.
    /// </summary>
    public interface IDirectionFormatter : IMqQueryConditionFormatter
    {
        bool Advanced { get; }
    }
}
