using global::System.Runtime.CompilerServices;

// 101 (DRAREREX.System.Map) builds the map's scenes and planes on this part's scene and entity classes.
[assembly: InternalsVisibleTo("DRAREREX.System.Map")]
