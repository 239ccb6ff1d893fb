/*
 * Visual element contract pairing two polyline zones, with a nullable direction flag between them.
 */
namespace Drarerex.Ngp.BusinessLayer.Configuration.Domain
{
    using System;

    public interface IRelatedZones : IVisualElement, IUnit, IDisposable
    {
        IPolyline FirstZone { get;}
        IPolyline SecondZone { get;}
        bool? IsDirectionFromFirstZone { get; set;}
    }
}
