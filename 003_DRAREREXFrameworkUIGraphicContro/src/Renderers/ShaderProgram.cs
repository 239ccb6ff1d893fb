/*
 * Wraps one ARB assembly fragment program: the constructor creates and binds an id and uploads the
 * ASCII text, Enable rebinds it and turns fragment-program mode on, Disable turns that mode off,
 * and Dispose deletes the id.
 */
using System;
using System.Text;
using OpenTK.Graphics.OpenGL;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers
{
    public class ShaderProgram : IDisposable
    {
        private int _programId;

        public ShaderProgram(string program)
        {
            GL.Arb.GenProgram(1, out _programId);
            // Binding comes first because ProgramString loads text into whichever program is bound
            // to the fragment target.
            GL.Arb.BindProgram(AssemblyProgramTargetArb.FragmentProgram, _programId);
  
            var programCode = Encoding.ASCII.GetBytes(program);
            GL.Arb.ProgramString<byte>(AssemblyProgramTargetArb.FragmentProgram, All.ProgramFormatAsciiArb, programCode.Length, programCode);
            GL.GetString((StringName)All.ProgramErrorStringArb);
        }

        public void Dispose()
        {
            GL.Arb.DeleteProgram(1, ref _programId);
            _programId = 0;
        }

        public void Enable()
        {
            GL.Arb.BindProgram(AssemblyProgramTargetArb.FragmentProgram, _programId);
            GL.Enable((EnableCap)AssemblyProgramTargetArb.FragmentProgram);
        }

        public void Disable()
        {
            GL.Disable((EnableCap)AssemblyProgramTargetArb.FragmentProgram);
        }

        /// <summary>
        /// Both overloads set one four-component local parameter of the program bound to the
        /// fragment target, so bind this one first through Enable.
        /// </summary>
        public void SetLocalParameter(int index, double[] parameter)
        {
            GL.Arb.ProgramLocalParameter4(AssemblyProgramTargetArb.FragmentProgram, index, parameter);
        }
        public void SetLocalParameter(int index, double x, double y, double z, double w)
        {
            GL.Arb.ProgramLocalParameter4(AssemblyProgramTargetArb.FragmentProgram, index, x, y, z, w);
        }
    }
}
