/*
 * Converts between stored timezone trees and the scheduled-recording zones edited in the
 * configuration panel. GetZones reads a snapshot and builds one zone per top-level timezone
 * through LoadTimezoneStrategy. SaveZones writes zones back inside one transaction:
 * SaveTimezoneStrategy decides what to remove and what to add, and children are then linked to
 * their parents. Loading swallows errors and yields an empty list, while saving rolls back and
 * rethrows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ScheduledRecording;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ScheduledRecording;
using garvito.ngp.BusinessLayer.Global;

namespace DRAREREX.System.Configuration.Controllers.General
{
	public sealed class TimezoneScheduleManager
	{
		private readonly ITimezoneManager _timeZoneManager;

		public TimezoneScheduleManager(ITimezoneManager timeZoneManager)
		{
			_timeZoneManager = Guard.ArgumentNotNull(timeZoneManager, "timeZoneManager");
		}

		public IEnumerable<IScheduledRecordingZone> GetZones(ISnapshot<Timezone> snapshot)
		{
			IList<IScheduledRecordingZone> zones = new List<IScheduledRecordingZone>();
			try
			{
				// Zones are sorted by short name, and each keeps the Id and short name of its
				// source timezone.
				foreach (Timezone intervalComposite in new List<Timezone>(snapshot.Get())
					.OrderBy(zone => zone.Name.Short))
				{
					var newZone = new ScheduledRecordingZone(intervalComposite.Id, intervalComposite.Name.Short);
					foreach (Timezone timezone in snapshot.Children(intervalComposite).ToList())
					{
						// Null children are skipped, and children that are neither basic nor
						// composite contribute no interval.
						if (timezone == null)
							continue;

						TimezoneBasic timezoneBasic;
						TimezoneComposite timezoneComposite;
						if ((timezoneBasic = timezone as TimezoneBasic) != null)
						{
							LoadTimezoneStrategy.AddIntervalTo(newZone, timezoneBasic);
							continue;
						}

						if ((timezoneComposite = timezone as TimezoneComposite) != null)
							LoadTimezoneStrategy.AddCompositeIntervalTo(newZone, timezoneComposite, snapshot);
					} // foreach(Timezone timezone in snapshot.Children(intervalComposite))
					
					zones.Add(newZone);
				} // foreach (Timezone intervalComposite in snapshot.Get())
			} // try
			catch (Exception ex)
			{
				// Any failure discards the zones built so far and returns an empty list instead of
				// throwing.
				Log.Error(ex, "[TimezoneManagerAdapter]: GetZones - can't get zones");
				return new List<IScheduledRecordingZone>();
			} // catch
			return zones;
		}

		public void SaveZones(IEnumerable<IScheduledRecordingZone> zones)
		{
			// Holds the Ids added during this save, so a timezone met again later is modified
			// rather than added twice.
			List<Guid> zoneToAdded = new List<Guid>();
			using (ITransaction<Timezone> transaction = _timeZoneManager.GetTransaction())
			{
				try
				{
					using (ISnapshot<Timezone> snapshot = _timeZoneManager.GetSnapshot())
					{
						foreach (Timezone timezone in SaveTimezoneStrategy.GetTimezonesToRemove(snapshot, zones))
						{
							Log.Debug("[TimezoneScheduleManager]: remove timezone '{0}'-'{1}'", timezone.Id, timezone.Name.Short);
							transaction.Remove(timezone);
						}

						// Maps each parent timezone to its children; every parent and child is
						// added or modified before any link is made.
						IDictionary<Timezone, List<Timezone>> zonesToSave = SaveTimezoneStrategy.GetTimezonesToAdd(snapshot, zones);

						foreach (KeyValuePair<Timezone, List<Timezone>> zonePair in zonesToSave)
						{
							addTimezone(zonePair.Key, snapshot, transaction, zoneToAdded);
							foreach (Timezone timezone in zonePair.Value)
								addTimezone(timezone, snapshot, transaction, zoneToAdded);
						}

						// Links are made in a second pass, so every parent and child is already in
						// the transaction when Include runs.
						foreach (KeyValuePair<Timezone, List<Timezone>> zonePair in zonesToSave)
						{
							foreach (Timezone timezone in zonePair.Value)
							{
								Log.Debug("[TimezoneScheduleManager]: include timezone '{0}'-'{1}'", timezone.Id, timezone.Name.Short);
								transaction.Include(zonePair.Key, timezone);
							}
						}

					} // using (ISnapshot<Timezone> snapshot = _timeZoneManager.GetSnapshot())

					// Commit happens after the snapshot is disposed; any exception above rolls the
					// transaction back and is rethrown to the caller.
					transaction.Commit();
				} // try
				catch (Exception ex)
				{
					Log.Error(ex, "[TimezoneManagerAdapter]: save zone threw exception.");
					transaction.Rollback();
					throw;
				} // catch
			} // using (ITransaction<Timezone> transaction = _timeZoneManager.GetTransaction())
		}

		private static void addTimezone(Timezone zone, ISnapshot<Timezone> snapshot, ITransaction<Timezone> transaction, List<Guid> zoneToAdded)
		{
			// A timezone counts as new only when it is absent from the snapshot and not yet added
			// in this save; anything else is modified.
			if (snapshot.Lookup(zone.Id) == null && !zoneToAdded.Contains(zone.Id))
			{
				Log.Debug("[TimezoneScheduleManager]: add timezone '{0}'-'{1}'", zone.Id, zone.Name.Short);
				transaction.Add(zone);
				zoneToAdded.Add(zone.Id);
			}
			else
			{
				Log.Debug("[TimezoneScheduleManager]: modify timezone '{0}'-'{1}'", zone.Id, zone.Name.Short);
				transaction.Modify(zone);
			}
		}
	} // class TimezoneScheduleManager
} // namespace DRAREREX.System.Configuration.Controllers.General
