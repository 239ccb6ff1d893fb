/*
 * Event data and a matching handler delegate for a change to a unit collection, giving the action,
 * the unit and the owning component. Both use the same type constraints, and the constructor sets
 * all three values once.
 */
using System;
using garvito.ngp.BusinessLayer;
using Drarerex.Ngp.BusinessLayer.Configuration;

namespace DRAREREX.BusinessLayer.Contracts
{
    public delegate void UnitCollectionChangedEventHandler<T, U>(object sender, UnitCollectionChangedEventArgs<T, U> e)
        where T : IUnit
        where U : IComponent;

    public sealed class UnitCollectionChangedEventArgs<T, U> : EventArgs 
        where T : IUnit
        where U : IComponent
    {
        public U Owner
        {
            get;
            private set;
        }

        /// <summary>
        /// Fully qualified because this file does not import System.ComponentModel.
        /// </summary>
        public System.ComponentModel.CollectionChangeAction Action
        {
            get;
            private set;
        }

        public T Unit
        {
            get;
            private set;
        }

        public UnitCollectionChangedEventArgs(System.ComponentModel.CollectionChangeAction action, T unit, U owner)
        {
            Action = action;
            Unit = unit;
            Owner = owner;
        }

        /// <summary>
        /// Owner is left out of the text, for example "Unit - 'X', Action - 'Add'".
        /// </summary>
        public override string ToString()
        {
            return string.Format("Unit - '{0}', Action - '{1}'", Unit, Action); 
        }
    }
}
