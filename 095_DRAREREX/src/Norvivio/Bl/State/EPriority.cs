using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.State {

  /// <summary>
  /// Zero is the default state, so an unset protobuf field reads as the default state.
  /// </summary>
  public enum EPriority {
    [pbr::OriginalName("PRIORITY_DEFAULT_STATE")] PriorityDefaultState = 0,
    [pbr::OriginalName("PRIORITY_DAEMON")] PriorityDaemon = 1,
    [pbr::OriginalName("PRIORITY_USER")] PriorityUser = 2,
    /// <summary>
    /// The name 017's relay gives the priority of a state the client (the user at it) sets.
    /// </summary>
    [pbr::OriginalName("PRIORITY_USER", PreferredAlias = false)] Client = 2,
    // older contract's name, for its callers (017 TelemetryImpl.cs, MediaSourceSpeaker.cs)
    [pbr::OriginalName("PRIORITY_NORMAL")] Normal = 3,
  }

}
