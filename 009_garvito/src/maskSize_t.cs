/*
 * Defines the IDL struct for a grid or image size passed to the builder methods, with width
 * marshaled before height as the order numbers fix.
 */
using Ch.Elca.Iiop.Idl;
using System;
using omg.org;
namespace garvito { 
namespace ru { 
namespace heatMap { 

  [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
  [IdlStruct, ExplicitSerializationOrdered, RepositoryID("IDL:garvito.ru/heatMap/MaskSize_t:1.0")]
  [Serializable]
  public struct MaskSize_t : Ch.Elca.Iiop.Idl.IIdlEntity {
    /// <summary>
    /// Changing these order numbers would swap width and height on the wire against a server that
    /// expects IDL field order.
    /// </summary>
    [ExplicitSerializationOrderNr(0)]
    public System.Int32 width;
    [ExplicitSerializationOrderNr(1)]
    public System.Int32 height;
    public MaskSize_t(System.Int32 width, System.Int32 height){
      this.width = width;
      this.height = height;
    }
  }
}
}
}
