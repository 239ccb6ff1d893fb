/*
 * Declares IIOP.NET types mapped from CORBA IDL: two int-backed enums for IP device and
 * input/output states, and a struct reporting one device state change with its identifier, unit,
 * state and time stamp. Repository IDs bind each type to its IDL name.
 */
#pragma warning disable 1591

using System;
using System.Runtime.InteropServices;
using Ch.Elca.Iiop.Idl;
using Ch.Elca.Iiop.Util;
using Ch.Elca.Iiop.CodeGeneration;
using Ch.Elca.Iiop;

namespace garvito {
namespace ru {
namespace Equipment {
    [Serializable]
    [RepositoryIDAttribute( "IDL:garvito.ru/Equipment/EIpDeviceState:1.0" )]
    [IdlEnumAttribute]
    public enum EIpDeviceState : int {
        
        /// <summary>
        /// Only this member has an explicit value, so later members count up by one
        /// (IPDS_NetworkFailure is 8); reordering members changes what peers read.
        /// </summary>
        IPDS_Connected = 0, 
        
        IPDS_IpintInternalFailure, 
        
        IPDS_Disconnected, 
        
        IPDS_SignalRestored, 
        
        IPDS_SignalLost, 
        
        IPDS_AuthorizationFailed, 
        
        IPDS_AcceptSettingsFailure, 
        
        IPDS_Rebooted, 
        
        IPDS_NetworkFailure 
    };

    [Serializable]
    [RepositoryIDAttribute( "IDL:garvito.ru/Equipment/EIOState:1.0" )]
    [IdlEnumAttribute]
    public enum EIOState : int {
        
        IO_Open = 0, 
        
        IO_Closed, 
        
        IO_ShortCircuit 
    };

    [StructLayout(LayoutKind.Auto), Serializable]
    [RepositoryIDAttribute("IDL:garvito.ru/Equipment/IpDeviceStateEvent:1.0")][IdlStructAttribute][ExplicitSerializationOrdered]public struct IpDeviceStateEvent : IIdlEntity { 

        /// <summary>
        /// These order numbers, not declaration order, fix the sequence in which fields are
        /// marshalled.
        /// </summary>
        [ExplicitSerializationOrderNrAttribute( 0 )]
        public global::garvito.ru.Notification.Guid Id;

        [ExplicitSerializationOrderNrAttribute( 1 )]
        [WideCharAttribute( false )]
        [StringValue()]
        public String UnitId;

        [ExplicitSerializationOrderNrAttribute( 2 )]
        public global::garvito.ru.Equipment.EIpDeviceState State;

        [ExplicitSerializationOrderNrAttribute( 3 )]
        public global::garvito.ru.Notification.DateTime TimeStamp;
        
        /// <summary>
        /// Sets all four fields.
        /// </summary>
        public IpDeviceStateEvent(global::garvito.ru.Notification.Guid @Id, String @UnitId, global::garvito.ru.Equipment.EIpDeviceState @State, global::garvito.ru.Notification.DateTime @TimeStamp) {
            this.@Id = @Id;
            this.@UnitId = @UnitId;
            this.@State = @State;
            this.@TimeStamp = @TimeStamp;
        }
        
    }

}
}
}
#pragma warning restore 1591
