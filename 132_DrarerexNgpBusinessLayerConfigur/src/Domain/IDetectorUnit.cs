/*
 * Contract for a persistable, disposable unit exposing visual elements and a Guid string.
 */
namespace Drarerex.Ngp.BusinessLayer.Configuration.Domain
{
    using System;

    public interface IDetectorUnit : IUnit, IDisposable, IPersistent
    {
        IUnitCollection<IVisualElement> VisualElements { get; }

        string Guid { get; }
    }
}
