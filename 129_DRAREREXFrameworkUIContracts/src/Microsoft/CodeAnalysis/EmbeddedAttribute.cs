/*
 * Declares a memberless internal marker attribute that can be applied at most once per type and is
 * not inherited.
 */
namespace Microsoft.CodeAnalysis
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Keeps this marker out of code coverage results.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [AttributeUsage(
        AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface | AttributeTargets.Delegate,
        AllowMultiple = false,
        Inherited = false
    )]
    internal sealed class EmbeddedAttribute : Attribute
    {
    }
}
