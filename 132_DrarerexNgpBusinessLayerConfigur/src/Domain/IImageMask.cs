/*
 * Visual element contract holding a two-dimensional boolean mask in Data.
 */
namespace Drarerex.Ngp.BusinessLayer.Configuration.Domain
{
    using System;

    public interface IImageMask : IVisualElement, IUnit, IDisposable
    {
        bool[,] Data { get;set;}
    }
}
