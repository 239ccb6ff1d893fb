/*
 * Defers the assignment of unit type references until the target is known. SetLazy records setter
 * callbacks under a group-and-id key, and UpdateReference later calls every setter stored for the
 * target's key, passing that target.
 */
using System;
using System.Collections.Generic;

namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo
{
    internal class UnitTypeReferenceProvider
    {
        private readonly Dictionary<UnitTypeKey, List<Action<UnitType>>> _lazyCollection;

        internal UnitTypeReferenceProvider()
        {
            _lazyCollection = new Dictionary<UnitTypeKey, List<Action<UnitType>>>();
        }

        internal void SetLazy(UnitTypeKey key, Action<UnitType> targetSetter)
        {
            // Null setters are skipped, and several setters may queue under one key.
            if (targetSetter != null)
            {
                List<Action<UnitType>> list;
                if (!_lazyCollection.TryGetValue(key, out list))
                {
                    list = new List<Action<UnitType>>();
                    _lazyCollection.Add(key, list);
                }
                list.Add(targetSetter);
            }
        }

        internal void UpdateReference(UnitType target)
        {
            if(target != null) 
            {
                UnitTypeKey key = new UnitTypeKey(target);
                List<Action<UnitType>> list;
                // Setters stay stored after they run, so updating the same key again calls them
                // again; a key with no setters does nothing.
                if (_lazyCollection.TryGetValue(key, out list))
                {
                    foreach (var action in list)
                    {
                        action.Invoke(target);
                    }
                }
            }
        }
    }
}
