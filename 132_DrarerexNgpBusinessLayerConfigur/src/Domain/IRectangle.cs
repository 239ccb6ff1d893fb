/*
 * Visual element contract whose shape is a readable, writable RectangleF.
 */
namespace Drarerex.Ngp.BusinessLayer.Configuration.Domain
{
    using System;
    using System.Drawing;

    public interface IRectangle : IVisualElement, IUnit, IDisposable
    {
        RectangleF Shape { get; set; }
    }
}
