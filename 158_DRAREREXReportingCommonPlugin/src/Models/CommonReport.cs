/*
 * Base class for serializable reports that hold a date period and a choice between all object
 * types and only those with states. Both constructors fill three static lists shared by every
 * instance: object types from storage, the objects of each of those types, and the events whose
 * object type is in the type list. The lists are reloaded whenever the requested TypeObjects value
 * differs from the cached one, so creating reports of the two kinds in turn reloads them each
 * time. Serialization stores only Period and typeObj, and the storage comes back through the
 * streaming context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using DRAREREX.Intellect.CommonPluginDataSource.Contracts;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Attributes;
using DRAREREX.Utility;
using DRAREREX.Reporting.Utility;
using Guard = DRAREREX.Utility.Guard;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Reporting.CommonPlugin.Resources;

namespace DRAREREX.Reporting.CommonPlugin.Models
{
	[Serializable]
	[AllowRole(Name = "CommonReportOperator")]
	internal abstract class CommonReport : ReportBase
	{
		protected const string OBJECTS_VIEWDATA_KEY = "ObjectTypes";
		protected const string AVAILABLEPERIODTYPES_VIEWDATA_KEY = "AvailablePeriodTypes";
		protected IStorage _storage;

		/// <summary>
		/// Static caches shared by every report instance; they are filled for one TypeObjects value
		/// and rebuilt when a report needs the other one.
		/// </summary>
		private static TypeObjects cachedObjType;
		protected static IEnumerable<IIntellectObjectType> objectTypes;
		protected static IEnumerable<IIntellectObject> objectNames;
		protected static IEnumerable<IEvent> events;

		protected TypeObjects typeObj;

        public enum TypeObjects
        {
            AllObjects = 1,
            WithStates = 2
        }

		/// <summary>
		/// Period starts as the current month. The names and events are refilled only when null,
		/// and switching the type nulls them so they follow the new type list.
		/// </summary>
		protected CommonReport(IStorage storage, TypeObjects type)
		{
			_storage = DRAREREX.Intellect.DataTypes.Guard.ArgumentNotNull(storage, "storage");

			typeObj = type;

			Period = new DateTimePeriod();
			Period.CurrentPeriodType = DatePeriodType.CurrentMonth;

			if (objectTypes == null || cachedObjType != type)
			{
                // The cached lists are rebuilt when a report needs the other TypeObjects value.
                objectTypes = type == TypeObjects.AllObjects? _storage.GetObjectTypes() : _storage.GetObjectTypesWhithStates();
                cachedObjType = type;
                objectNames = null;
                events = null;
			}

			if (objectNames == null)
			{
				this.GetFillParameters();
			}

			if (events == null)
			{
				events = _storage.GetAllEvents();
                // The inner join keeps only events whose ObjectType equals some loaded type's
                // Type, and an event matching two types with the same Type appears twice; ToList
                // keeps the join from running again on each read.
                events = events.Join(objectTypes, p => p.ObjectType, pg => pg.Type, (p, pg) => p).ToList();
			}
		}

		protected CommonReport(SerializationInfo info, StreamingContext context): base(info, context)
		{
			Guard.ArgumentNotNull(info, "info");

			// This constructor requires the caller to put the IStorage in the streaming context.
			_storage = (IStorage)context.Context;
			Guard.Verify(_storage != null, "context.Context value should has reference to IStorage instance.");

			Period = (DateTimePeriod)info.GetValue(ReflectionUtility.GetMemberName<DateTimePeriod>(() => Period), typeof(DateTimePeriod));
			typeObj = (TypeObjects)info.GetValue(ReflectionUtility.GetMemberName<TypeObjects>(() => typeObj), typeof(TypeObjects));

			if (objectTypes == null || cachedObjType != typeObj)
			{
				// typeObj is read back from info above, so the list matches the saved report.
				objectTypes = typeObj == TypeObjects.AllObjects ? _storage.GetObjectTypes() : _storage.GetObjectTypesWhithStates();
				cachedObjType = typeObj;
				objectNames = null;
				events = null;
			}

			if (objectNames == null)
			{
				this.GetFillParameters();
			}

			if (events == null)
			{
				events = _storage.GetAllEvents();
                events = events.Join(objectTypes, p => p.ObjectType, pg => pg.Type, (p, pg) => p).ToList();

			}
		}

		public override void GetObjectData(SerializationInfo si, StreamingContext context)
		{
			base.GetObjectData(si, context);

			// The keys are member names, so they must match the reads in the deserialization
			// constructor.
			si.AddValue(ReflectionUtility.GetMemberName<DateTimePeriod>(() => Period), Period);
            si.AddValue(ReflectionUtility.GetMemberName<TypeObjects>(() => typeObj), typeObj);
		}

        [LocalizedDisplayName("Period", ResourceType = typeof(DRAREREX.Reporting.CommonPlugin.Resources.Resources))]
		[PropertyEditor(ViewDataKey = AVAILABLEPERIODTYPES_VIEWDATA_KEY)]
		public DateTimePeriod Period { get; set; }

		/// <summary>
		/// Chains the objects of every type into objectNames; with no types the field stays null,
		/// so the next constructor tries again.
		/// </summary>
		private void GetFillParameters()
		{
			foreach (var iot in objectTypes)
			{
				if (objectNames != null)
					objectNames = objectNames.Concat(_storage.GetObjectsByType(iot.Type));
				else
					objectNames = _storage.GetObjectsByType(iot.Type);
			}
		}
	}
}
