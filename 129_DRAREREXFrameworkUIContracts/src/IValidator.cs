/*
 * Generic contract that checks a value and returns a result of a caller-chosen type.
 */
namespace DRAREREX.Framework.UI.Contracts
{
    #region Namespaces


    #endregion

    public interface IValidator<TValue, TResult>
    {
        #region Public Methods and Operators

        TResult Validate(TValue value);

        #endregion
    }
}
