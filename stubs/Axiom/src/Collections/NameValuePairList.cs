// Stand-in for Axiom.Collections.NameValuePairList of the Axiom 3D engine: named string parameters of a resource.
using System.Collections.Generic;

namespace Axiom.Collections
{
    public class NameValuePairList : Dictionary<string, string>
    {
    }
}
