/*
 * Maps a CORBA IDL struct onto a serializable .NET value type holding seven numeric monitor
 * fields, marshalled in a fixed order.
 */
using System;
using System.Runtime.InteropServices;
using Ch.Elca.Iiop.Idl;
namespace garvito.ru.Videowall {
#region garvito.ru.Videowall.MonitorInfo
  [Serializable()]
  [ExplicitSerializationOrdered()]
  [StructLayout(LayoutKind.Auto)]
  [IdlStruct()]
  [RepositoryID("IDL:garvito.ru/Videowall/MonitorInfo:1.0")]
  public struct MonitorInfo : IIdlEntity {
    /// <summary>
    /// Order numbers 0 to 6 set the sequence in which fields go over the wire, so they must follow
    /// the IDL struct's member order.
    /// </summary>
    [ExplicitSerializationOrderNr(0)]
    public short pxWidth;

    [ExplicitSerializationOrderNr(1)]
    public short pxHeight;

    [ExplicitSerializationOrderNr(2)]
    public int cmSize;

    [ExplicitSerializationOrderNr(3)]
    public int centerX;

    [ExplicitSerializationOrderNr(4)]
    public int centerY;

    [ExplicitSerializationOrderNr(5)]
    public int centerZ;

    [ExplicitSerializationOrderNr(6)]
    public int normal;

    // constructor
    public  MonitorInfo(short pxWidth, short pxHeight, int cmSize, int centerX, int centerY, int centerZ, int normal) {
      // Each argument is stored in the field of the same name.
      this.pxWidth = pxWidth;
      this.pxHeight = pxHeight;
      this.cmSize = cmSize;
      this.centerX = centerX;
      this.centerY = centerY;
      this.centerZ = centerZ;
      this.normal = normal;
    }
  }
#endregion
}
