// Stand-in for PerpetuumSoft.Reporting.Rendering (reporting engine, not served by any registry): the error of a
// template whose script does not compile, with the compiler's results. The stand-in runs no template script, so it
// never raises it.
using System;
using System.CodeDom.Compiler;

namespace PerpetuumSoft.Reporting.Rendering
{
    public class ScriptException : Exception
    {
        public CompilerResults CompilerResults { get; private set; }
    }
}
