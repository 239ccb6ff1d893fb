using System;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.System.Contracts;
using DRAREREX.System.MomentQuest.Contract.Controller;

namespace DRAREREX.System.MomentQuest.Contract.Factory
{
    /// <summary>
    /// Creates the primitive controller that draws a parameter, or null for a parameter with no
    /// shape; Corrector is the one its controllers share.
    /// </summary>
    public interface IPrimitiveControllerFactory : IDisposable
    {
        IParameterCorrector Corrector { get; }

        IPrimitiveController Create(IParameter parameter);
    }
}
