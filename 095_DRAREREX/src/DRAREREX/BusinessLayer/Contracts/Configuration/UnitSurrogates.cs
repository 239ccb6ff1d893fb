/*
 * Groups an origin unit descriptor with optional surrogate descriptors keyed by their UniqueKey
 * pair, and forwards the identity members to the origin. With no surrogates the dictionary stays
 * null, and both lookup and enumeration then fall back to the origin alone.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts.Configurator;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public class UnitSurrogates : IEnumerable<IUnitTypeDescriptor>
    {
        private readonly ConcurrentDictionary<(string, string), IUnitTypeDescriptor> _surrogates;
        public IUnitTypeDescriptor Origin { get; }

        public UnitSurrogates(IUnitTypeDescriptor origin, IEnumerable<IUnitTypeDescriptor> surrogates)
            : this(origin, surrogates.AsArray())
        {
        }

        public UnitSurrogates(IUnitTypeDescriptor origin, params IUnitTypeDescriptor[] surrogates)
        {
            Origin = origin ?? throw new ArgumentNullException(nameof(origin));

            if (surrogates.Length == 0)
                return;

            // ToDictionary throws if two surrogates share a UniqueKey.
            var surrogatesDict = surrogates.ToDictionary(item => item.UniqueKey);
            _surrogates = new ConcurrentDictionary<(string, string), IUnitTypeDescriptor>(surrogatesDict);
        }

        public string Uid => Origin.Uid;

        public UnitType Type => Origin.Type;

        public string Domain => Origin.Domain;

        public string AccessPoint => Origin.AccessPoint;

        private bool IsSingle => _surrogates == null;

        public bool GetUnitOfParent(string parent, out IUnitTypeDescriptor unit)
        {
            // The lookup key is the origin's Uid plus the parent, so in this case the origin
            // itself is found only if it also appears among the surrogates.
            if (!IsSingle) 
                return _surrogates.TryGetValue((Uid, parent), out unit);
            
            // Without surrogates, the parent is matched against the second part of the origin's
            // own key.
            var res = Origin.UniqueKey.Item2 == parent;
            unit = res ? Origin : null;
            return res;
        }

        public IEnumerator<IUnitTypeDescriptor> GetEnumerator()
        {
            // Yields the origin first, then the surrogates in dictionary order, all taken from a
            // list built at the time of the call.
            var units = new List<IUnitTypeDescriptor> { Origin };

            if (!IsSingle)
                units.AddRange(_surrogates.Values);

            return units.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// True when the origin or any surrogate reports units of one of the given types through
        /// its own HasUnitsOfType.
        /// </summary>
        public bool HasUnitsOfType(params UnitType[] unitType) =>
            this.Any(twin => twin.HasUnitsOfType(unitType));
    }
}
