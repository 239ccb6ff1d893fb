// Stand-in for Axiom.Collections.NamedParameterList of the Axiom 3D engine: named parameters passed when a render
// window is made.
using System.Collections.Generic;

namespace Axiom.Collections
{
    public class NamedParameterList : Dictionary<string, object>
    {
    }
}
