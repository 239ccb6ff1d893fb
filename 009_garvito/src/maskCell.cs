/*
 * Defines the IDL struct for one heat-map cell, a single 32-bit count, marshaled by field order
 * number and identified by its repository ID inside MaskCell sequences.
 */
using Ch.Elca.Iiop.Idl;
using System;
using omg.org;
namespace garvito { 
namespace ru { 
namespace heatMap { 

  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
  [IdlStruct, ExplicitSerializationOrdered, RepositoryID("IDL:garvito.ru/heatMap/MaskCell:1.0")]
  [Serializable]
  public struct MaskCell : Ch.Elca.Iiop.Idl.IIdlEntity {
    [ExplicitSerializationOrderNr(0)]
    public System.Int32 count;
    public MaskCell(System.Int32 count){
      this.count = count;
    }
  }
}
}
}
