using System;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls 
{
    /// <summary>
    /// Marker for classes only. It carries no data, just its presence.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class InvariantAppeareranceControlAttribute : Attribute
    {
    }
}
