/*
 * Declares a memberless internal marker attribute that can be applied at most once per target and
 * is never inherited.
 */
namespace System.Runtime.CompilerServices
{
    using System.ComponentModel;

    /// <summary>
    /// EditorBrowsable Never hides this type from editor completion lists.
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Method |
        AttributeTargets.Parameter |
        AttributeTargets.ReturnValue |
        AttributeTargets.Struct |
        AttributeTargets.Class,
        AllowMultiple = false,
        Inherited = false
    )]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class IsReadOnlyAttribute : Attribute
    {
    }
}
