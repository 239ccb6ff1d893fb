/*
 * Declares the CORBA remote interface for building heat maps, mapped to .NET by IIOP.NET
 * attributes so that calls are marshaled over IIOP. Each Build method takes a start and end time
 * as strings and a MaskSize_t grid size. It returns a bool and passes back the cells in an out
 * MaskCell sequence. The Image variants also take an output image size and pass back image bytes.
 * ExecuteQuery instead returns a remote HeatMapQueryResultsIterator reference and can raise the
 * listed vmda IDL exceptions.
 */
using Ch.Elca.Iiop;
using Ch.Elca.Iiop.Idl;
using Ch.Elca.Iiop.Services;
using System;
using omg.org;
namespace garvito { 
namespace ru { 
namespace heatMap { 

  /// <summary>
  /// The ORB matches this repository ID on the wire, so it must equal the server's IDL name and
  /// version for narrowing and dispatch to work.
  /// </summary>
  [RepositoryID("IDL:garvito.ru/heatMap/HeatMapBuilder:1.0")]
  [InterfaceType(IdlTypeInterface.ConcreteInterface)]
  public interface HeatMapBuilder : Ch.Elca.Iiop.Idl.IIdlEntity {
    
    /// <summary>
    /// FromIdlName fixes the operation name sent in each request. Parameters marked WideChar(false)
    /// marshal as IDL string, and IdlSequence(0L) makes the out map an unbounded sequence.
    /// </summary>
    [FromIdlName("BuildHeatmap")]
    bool BuildHeatmap([StringValue, WideChar(false)]System.String sCameraID, [StringValue, WideChar(false)]System.String dtPosixStartTime, [StringValue, WideChar(false)]System.String dtPosixEndTime, MaskSize_t maskSize, [IdlSequence(0L)]out MaskCell[] map);
    
    [FromIdlName("BuildHeatmapImage")]
    bool BuildHeatmapImage([StringValue, WideChar(false)]System.String sCameraID, [StringValue, WideChar(false)]System.String dtPosixStartTime, [StringValue, WideChar(false)]System.String dtPosixEndTime, MaskSize_t maskSize, MaskSize_t imageSize, [IdlSequence(0L)]out MaskCell[] map, [IdlSequence(0L)]out System.Byte[] image);
    
    [FromIdlName("BuildFilteredHeatmap")]
    bool BuildFilteredHeatmap([StringValue, WideChar(false)]System.String sCameraID, [StringValue, WideChar(false)]System.String dtPosixStartTime, [StringValue, WideChar(false)]System.String dtPosixEndTime, MaskSize_t maskSize, [StringValue, WideChar(false)]System.String sQuery, [IdlSequence(0L)]out MaskCell[] map);
    
    [FromIdlName("BuildFilteredHeatmapImage")]
    bool BuildFilteredHeatmapImage([StringValue, WideChar(false)]System.String sCameraID, [StringValue, WideChar(false)]System.String dtPosixStartTime, [StringValue, WideChar(false)]System.String dtPosixEndTime, MaskSize_t maskSize, MaskSize_t imageSize, [StringValue, WideChar(false)]System.String sQuery, [IdlSequence(0L)]out MaskCell[] map, [IdlSequence(0L)]out System.Byte[] image);
    
    /// <summary>
    /// Unlike the camera-based methods, filters is marked WideChar(true), so it travels as an IDL
    /// wstring and relies on the wide-character code set negotiated with the ORB.
    /// </summary>
    [FromIdlName("BuildEventsHeatmap")]
    bool BuildEventsHeatmap([StringValue, WideChar(false)]System.String dtPosixStartTime, [StringValue, WideChar(false)]System.String dtPosixEndTime, MaskSize_t maskSize, [StringValue, WideChar(true)]System.String filters, [IdlSequence(0L)]out MaskCell[] map);
    
    [FromIdlName("BuildEventsHeatmapImage")]
    bool BuildEventsHeatmapImage([StringValue, WideChar(false)]System.String dtPosixStartTime, [StringValue, WideChar(false)]System.String dtPosixEndTime, MaskSize_t maskSize, MaskSize_t imageSize, [StringValue, WideChar(true)]System.String filters, [IdlSequence(0L)]out MaskCell[] map, [IdlSequence(0L)]out System.Byte[] image);
    
    /// <summary>
    /// dataSources is likewise a wstring, while mapId stays a narrow string.
    /// </summary>
    [FromIdlName("BuildFloorHeatmap")]
    bool BuildFloorHeatmap([StringValue, WideChar(false)]System.String dtPosixStartTime, [StringValue, WideChar(false)]System.String dtPosixEndTime, MaskSize_t maskSize, [StringValue, WideChar(false)]System.String mapId, [StringValue, WideChar(true)]System.String dataSources, [IdlSequence(0L)]out MaskCell[] map);
    
    [FromIdlName("BuildFloorHeatmapImage")]
    bool BuildFloorHeatmapImage([StringValue, WideChar(false)]System.String dtPosixStartTime, [StringValue, WideChar(false)]System.String dtPosixEndTime, MaskSize_t maskSize, MaskSize_t imageSize, [StringValue, WideChar(false)]System.String mapId, [StringValue, WideChar(true)]System.String dataSources, [IdlSequence(0L)]out MaskCell[] map, [IdlSequence(0L)]out System.Byte[] image);

    /// <summary>
    /// Only this operation declares IDL exceptions, and each ThrowsIdlException type lets the
    /// client turn a matching server reply into that typed exception.
    /// </summary>
    [FromIdlName("ExecuteQuery")]
    [ThrowsIdlException(typeof(garvito.ru.vmda.InvalidQuery))]
    [ThrowsIdlException(typeof(garvito.ru.vmda.DataBaseError))]
    [ThrowsIdlException(typeof(garvito.ru.vmda.InvalidTime))]
    [ThrowsIdlException(typeof(garvito.ru.vmda.InvalidName))]
    garvito.ru.heatMap.HeatMapQueryResultsIterator ExecuteQuery([StringValue, WideChar(false)]System.String sCameraID, [StringValue, WideChar(false)]System.String dtPosixStartTime, [StringValue, WideChar(false)]System.String dtPosixEndTime, [StringValue, WideChar(false)]System.String sQuery);
  }
}
}
}
