/*
 * Specializes the item factory for visual elements, creating T with both the parent and the
 * element type as constructor arguments.
 */
using System;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
    internal class VisualElementFactory<T> : UnitCollectionItemFactory where T : class, IUnit
    {
        #region Constructor, etc

        public VisualElementFactory(NgpApplicationUnit parent, VisualElementType unitType)
            : base(parent, unitType, typeof(T))
        { }

        /// <summary>
        /// T therefore needs a public constructor taking (parent, unit type), and one taking
        /// (parent, unit type, state) for the state overload.
        /// </summary>
        public override IUnit CreateInstance()
        {
            return (IUnit)Activator.CreateInstance(typeof(T), _parent, _unitType);
        }

        public override IUnit CreateInstance(string state)
        {
            return (IUnit)Activator.CreateInstance(typeof(T), _parent, _unitType, state);
        }
        #endregion
    }
}
