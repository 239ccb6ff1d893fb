/*
 * IDL struct holding a begin time and an end time as Int64 values; an array of these is the
 * argument to BackupSource.MakeBackup.
 */
#pragma warning disable 1591
#pragma warning disable 1591
namespace garvito.ru.MMSS.StorageSource_package {
using System;
using System.Runtime.InteropServices;
using Ch.Elca.Iiop.Idl;
using Ch.Elca.Iiop;

	[Serializable]
	[StructLayout(LayoutKind.Auto)]			
	[RepositoryID("IDL:garvito.ru/MMSS/StorageSource/Interval:1.0")]
	[ExplicitSerializationOrdered()]
	[IdlStruct()]
	public struct Interval : IIdlEntity {
		[ExplicitSerializationOrderNr(0)]
		public System.Int64 beginTime;
		[ExplicitSerializationOrderNr(1)]
		public System.Int64 endTime;
		/// <summary>
		/// Both values are stored as given; nothing here compares beginTime with endTime.
		/// </summary>
		public Interval (System.Int64 beginTime, System.Int64 endTime) {
			this.beginTime = beginTime;
			this.endTime = endTime;
		}
	}

}
#pragma warning restore 1591




#pragma warning restore 1591
