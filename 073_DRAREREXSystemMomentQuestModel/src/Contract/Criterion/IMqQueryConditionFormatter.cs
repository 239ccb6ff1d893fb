namespace DRAREREX.System.MomentQuest.Contract.Criterion
{
    /// <summary>
    /// Turns one search parameter into its part of a text query: a definition (figure or constant)
    /// and a condition. IsActivated tells whether the parameter takes part at all.
    /// </summary>
    public interface IMqQueryConditionFormatter
    {
        bool IsActivated { get; }

        string GetConditionText();

        string GetConditionForDefinitionsSection();
    }
}
