/*
 * Declares the CORBA data types and remote interface that IIOP.NET marshals over IIOP, letting
 * .NET code query tracks seen by several cameras. MapPoint holds a position on a named map, and
 * CameraFrameArea holds a rectangle in one camera's frame at a timestamp. GlobalTrackPositions
 * bundles arrays of both, and a GlobalTracker call returns it for a given track id. The
 * ExplicitSerializationOrderNr numbers fix the order of fields on the wire, so renumbering them
 * breaks compatibility with peers.
 */
using System;
using System.Runtime.InteropServices;using InterfaceTypeAttribute = Ch.Elca.Iiop.Idl.InterfaceTypeAttribute;
using Ch.Elca.Iiop.Idl;

namespace garvito.ru.MMSS {
  [Serializable]
  [StructLayout(LayoutKind.Auto)]
  [ExplicitSerializationOrdered]
  [IdlStruct]
  [RepositoryID("IDL:garvito.ru/MMSS/MapPoint:1.0")]
  public struct MapPoint : IIdlEntity {
    /// <summary>
    /// WideChar(false) marshals these strings as narrow CORBA strings rather than wide strings.
    /// </summary>
    [ExplicitSerializationOrderNr(0)]
    [StringValue()]
    [WideChar(false)]
    public string MapId;
    [ExplicitSerializationOrderNr(1)]
    public double X;
    [ExplicitSerializationOrderNr(2)]
    public double Y;
    [ExplicitSerializationOrderNr(3)]
    public double Z;
    public MapPoint(string MapId, double X, double Y, double Z) {
      this.MapId = MapId;
      this.X = X;
      this.Y = Y;
      this.Z = Z;
    }
  }
  [Serializable]
  [StructLayout(LayoutKind.Auto)]
  [ExplicitSerializationOrdered]
  [IdlStruct]
  [RepositoryID("IDL:garvito.ru/MMSS/CameraFrameArea:1.0")]
  public struct CameraFrameArea : IIdlEntity {
    [ExplicitSerializationOrderNr(0)]
    [StringValue()]
    [WideChar(false)]
    public string CameraId;
    [ExplicitSerializationOrderNr(1)]
    [StringValue()]
    [WideChar(false)]
    public string Timestamp;
    [ExplicitSerializationOrderNr(2)]
    public double Left;
    [ExplicitSerializationOrderNr(3)]
    public double Top;
    [ExplicitSerializationOrderNr(4)]
    public double Width;
    [ExplicitSerializationOrderNr(5)]
    public double Height;
    public CameraFrameArea(string CameraId, string Timestamp, double Left, double Top, double Width, double Height) {
      this.CameraId = CameraId;
      this.Timestamp = Timestamp;
      this.Left = Left;
      this.Top = Top;
      this.Width = Width;
      this.Height = Height;
    }
  }
  [Serializable]
  [StructLayout(LayoutKind.Auto)]
  [ExplicitSerializationOrdered]
  [IdlStruct]
  [RepositoryID("IDL:garvito.ru/MMSS/GlobalTrackPositions:1.0")]
  public struct GlobalTrackPositions : IIdlEntity {
    /// <summary>
    /// IdlSequence(0L) declares an unbounded IDL sequence, so either array may hold any number of
    /// elements.
    /// </summary>
    [ExplicitSerializationOrderNr(0)]
    [IdlSequence(0L)]
    public MapPoint[] MapPositions;
    [ExplicitSerializationOrderNr(1)]
    [IdlSequence(0L)]
    public CameraFrameArea[] OnCameraPositions;
    public GlobalTrackPositions(MapPoint[] MapPositions, CameraFrameArea[] OnCameraPositions) {
      this.MapPositions = MapPositions;
      this.OnCameraPositions = OnCameraPositions;
    }
  }
  /// <summary>
  /// Remote peers identify the interface by this repository id, so it must match the id on the
  /// server side.
  /// </summary>
  [RepositoryID("IDL:garvito.ru/MMSS/GlobalTracker:1.0")]
  [InterfaceType(IdlTypeInterface.ConcreteInterface)]
  public interface GlobalTracker : IIdlEntity {
    /// <summary>
    /// FromIdlName maps this method to the IDL operation name sent in each request.
    /// </summary>
    [FromIdlName("BindGlobalTrackProfile")]
    bool BindGlobalTrackProfile([StringValue()][WideChar(false)] string globalTrackId, [StringValue()][WideChar(false)] string profileId);
    [FromIdlName("GetGlobalTrackBestVisibilityPositions")]
    GlobalTrackPositions GetGlobalTrackBestVisibilityPositions([StringValue()][WideChar(false)] string globalTrackId);
  }
}
