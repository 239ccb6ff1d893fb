/*
 * Declares protobuf enums that pick the video and audio codecs for an export. Each member's number
 * is its value on the wire, and the OriginalName attributes give the names protobuf reflection
 * matches against.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Norvivio.Bl.Mmexport {

  #region Enums
  public enum EVideoCodec {
    [pbr::OriginalName("VC_DEFAULT")] VcDefault = 0,
    [pbr::OriginalName("VC_MJPEG")] VcMjpeg = 1,
    [pbr::OriginalName("VC_MPEG4")] VcMpeg4 = 2,
    [pbr::OriginalName("VC_H264")] VcH264 = 3,
    // The export options builder's names (083 ExportOptionsBuilder)
    [pbr::OriginalName("VC_DEFAULT", PreferredAlias = false)] Default = 0,
    /// <summary>
    /// Default, Mjpeg, Mpeg4 and H264 reuse the values 0 to 3. With PreferredAlias = false, the
    /// Vc-prefixed members stay the preferred ones for each original name, and either spelling
    /// converts to the same number.
    /// </summary>
    [pbr::OriginalName("VC_MJPEG", PreferredAlias = false)] Mjpeg = 1,
    [pbr::OriginalName("VC_MPEG4", PreferredAlias = false)] Mpeg4 = 2,
    [pbr::OriginalName("VC_H264", PreferredAlias = false)] H264 = 3,
  }

  /// <summary>
  /// AcDefault is 0, the value any uninitialized EAudioCodec holds.
  /// </summary>
  public enum EAudioCodec {
    [pbr::OriginalName("AC_DEFAULT")] AcDefault = 0,
    [pbr::OriginalName("AC_G711")] AcG711 = 1,
    [pbr::OriginalName("AC_MP2")] AcMp2 = 2,
  }

  #endregion

}
#endregion Designer generated code
