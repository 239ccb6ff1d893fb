/*
 * Moves a piece of equipment of type T from one camera to another and waits until both cameras' T
 * providers report the move. Invoke asserts both providers exist and sets a counter to 2. It
 * attaches a Remove handler to the source and an Add handler to the destination. Each matching
 * event decrements the counter, and the one that reaches zero signals completion. It then relinks
 * and saves the equipment and returns the wait result.
 */
using System;
using System.Collections.Generic;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.Domain;
using NUnit.Framework;
using garvito.ngp.Common;

namespace Drarerex.Ngp.BusinessLayer.Test.Commands
{
	class RebindCameraEquipment<T> : Command where T : class, INamedComponent
	{
		readonly ICamera _source, _destination;
		readonly INamedComponent _equipment;

		/// <summary>
		/// Shared with both handlers. Starting at 2, the first matching event brings it to 1 and
		/// the second to 0, so completion comes whichever event arrives first.
		/// </summary>
		volatile int _equipmentCollectionChangeCountLeft;

		public RebindCameraEquipment(IHost host, ICamera source, ICamera destination, INamedComponent equipment, int millisecondsTimeout)
			: base(host, millisecondsTimeout)
		{
			_source = GuardBl.ArgumentNotNull(source, "source");
			_destination = GuardBl.ArgumentNotNull(destination, "destination");
			_equipment = GuardBl.ArgumentNotNull(equipment, "equipment");
		}

		public override bool Invoke()
		{
			var sourceProvider = _source.Equipment.GetProvider<T>();
			var destinationProvider = _destination.Equipment.GetProvider<T>();
			Assert.IsNotNull(sourceProvider, "{0} should have {1}", _source.Name, typeof(T).Name);
			Assert.IsNotNull(destinationProvider, "{0} should have {1}", _destination.Name, typeof(T).Name);

			_equipmentCollectionChangeCountLeft = 2;

			System.ComponentModel.CollectionChangeEventHandler d2 = (s, e) =>
				{
					if (e.Action != System.ComponentModel.CollectionChangeAction.Add) return;
					// Reference comparison: only the very equipment object passed in counts.
					if (e.Element != _equipment) return;
					if (--_equipmentCollectionChangeCountLeft == 0) onCompleted();
				};

			System.ComponentModel.CollectionChangeEventHandler d = (s, e) =>
				{
					if (e.Action != System.ComponentModel.CollectionChangeAction.Remove) return;
					if (e.Element != _equipment) return;
					if (--_equipmentCollectionChangeCountLeft == 0) onCompleted();
				};
			sourceProvider.CollectionChanged += d;
			destinationProvider.CollectionChanged += d2;

			_host.DeleteLink(_source, _equipment);
			_host.AddLink(_destination, _equipment);
			// The source's IpDevice is always saved. The destination is saved only when the two
			// cameras report different IpDevice objects.
			Save(_source.IpDevice);
			if (_source.IpDevice != _destination.IpDevice)
				Save(_destination);

			var result = WaitCompletion();
			sourceProvider.CollectionChanged -= d;
			destinationProvider.CollectionChanged -= d2;
			return result;
		}
	}
}
