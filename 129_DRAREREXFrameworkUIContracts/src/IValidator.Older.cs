namespace DRAREREX.Framework.UI.Contracts
{
    /// <summary>
    /// The older untyped validator: throws when the value is not allowed (111's archive-page validators).
    /// </summary>
    public interface IValidator
    {
        void Validate(object value);
    }
}
