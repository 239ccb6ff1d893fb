/*
 * Defines a protobuf-mapped log level enum. Its numbers rise from Off at 0 to Max at 100, so a
 * numeric comparison ranks the levels. A second block of names reuses the same numbers as aliases.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace Norvivio.Bl.Config {

  #region Enums
  /// <summary>
  /// Log levels.
  /// </summary>
  public enum LogLevel {
    /// <summary>
    /// Off is zero, so it is also the value an unset proto3 field of this type reads as.
    /// </summary>
    [pbr::OriginalName("LOG_LEVEL_OFF")] Off = 0,
    [pbr::OriginalName("LOG_LEVEL_ERR")] Err = 10,
    [pbr::OriginalName("LOG_LEVEL_WARNING")] Warning = 20,
    [pbr::OriginalName("LOG_LEVEL_INFO")] Info = 40,
    [pbr::OriginalName("LOG_LEVEL_DEBUG")] Debug = 50,
    [pbr::OriginalName("LOG_LEVEL_TRACE")] Trace = 60,
    [pbr::OriginalName("LOG_LEVEL_MAX")] Max = 100,
    /// <summary>
    /// Further names 017's ServerSettingsProxy uses for the same levels.
    /// </summary>
    [pbr::OriginalName("LOG_LEVEL_ERR", PreferredAlias = false)] Error = 10,
    /// <summary>
    /// With PreferredAlias false, protobuf maps 40 to Info, but a C# ToString of 40 may give either
    /// name.
    /// </summary>
    [pbr::OriginalName("LOG_LEVEL_INFO", PreferredAlias = false)] Information = 40,
    [pbr::OriginalName("LOG_LEVEL_TRACE", PreferredAlias = false)] Verbose = 60,
    [pbr::OriginalName("LOG_LEVEL_MAX", PreferredAlias = false)] All = 100,
  }

  #endregion

}

#endregion Designer generated code
