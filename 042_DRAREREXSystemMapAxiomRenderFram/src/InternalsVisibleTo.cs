using global::System.Runtime.CompilerServices;

// 101 (DRAREREX.System.Map) builds the map's scenes and planes on this part's scene and entity classes.
[assembly: InternalsVisibleTo("DRAREREX.System.Map")]

// The map tests check the global tracking data's rules (an internal class).
[assembly: InternalsVisibleTo("Map.Tests")]
