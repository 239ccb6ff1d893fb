using System;

namespace DRAREREX.BusinessLayer.Contracts.Domain
{
    /// <summary>
    /// A component that can be switched on and off; IsActivatedChanged follows every change of
    /// IsActivated.
    /// </summary>
    public interface IActivatedComponent
    {
        bool IsActivated { get; }

        bool Enabled { get; }

        event EventHandler IsActivatedChanged;
    }
}
