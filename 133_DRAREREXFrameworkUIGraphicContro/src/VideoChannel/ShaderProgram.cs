namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel
{
    using global::System;
    using global::System.Text;
    using OpenTK.Graphics.OpenGL;

    /// <summary>
    /// Программа для ARB_fragment_program
    /// https://www.khronos.org/files/opengl-quick-reference-card.pdf
    /// http://www.uobabylon.edu.iq/eprints/publication_2_23173_1484.pdf
    /// http://www.opengl-tutorial.org/intermediate-tutorials/tutorial-14-render-to-texture/
    /// </summary>
    public class ShaderProgram : IDisposable
    {
        /// <summary>
        /// Ссылка(имя) на программу
        /// </summary>
        private int _programId;

        private bool _disposed;

        public ShaderProgram(string program)
        {
            // The program is left bound after construction.
            GL.Arb.GenProgram(1, out _programId);
            GL.Arb.BindProgram(AssemblyProgramTargetArb.FragmentProgram, _programId);
            var bytes = Encoding.ASCII.GetBytes(program);

            GL.Arb.ProgramString(AssemblyProgramTargetArb.FragmentProgram, All.ProgramFormatAsciiArb, bytes.Length, bytes);

            // An empty error string counts as successful compilation.
            var error = GL.GetString((StringName)All.ProgramErrorStringArb);
            if (string.IsNullOrEmpty(error))
            {
                return;
            }

            // On failure the name is released and zeroed before throwing, so no partly built
            // program is left behind.
            GL.Arb.DeleteProgram(1, ref _programId);
            _programId = 0;
            throw new InvalidOperationException("Shader compilation failed: " + error);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The finalizer path deletes nothing. GL names can only be freed on a thread that has
            // the context current.
            if (_disposed || _programId == 0 || !disposing)
            {
                return;
            }

            // Deletion failures are ignored. The id and flag are still reset, so a second Dispose
            // does nothing.
            try
            {
                GL.Arb.DeleteProgram(1, ref _programId);
            }
            catch
            {
                // Возможно, что контекст уже не валиден, и вызов уничтожения программы закончится Exception. Их необходимо игнорить.
            }
            finally
            {
                _programId = 0;
                _disposed = true;
            }
        }

        ~ShaderProgram()
        {
            Dispose(false);
        }

        /// <summary>
        /// Применить программу для рендеринга
        /// </summary>
        public void Enable()
        {
            // The id is zero only after Dispose, since a failed compilation throws from the
            // constructor.
            if (_programId == 0)
            {
                throw new ObjectDisposedException(nameof(ShaderProgram));
            }

            GL.Arb.BindProgram(AssemblyProgramTargetArb.FragmentProgram, _programId);
            GL.Enable((EnableCap)AssemblyProgramTargetArb.FragmentProgram);
        }

        /// <summary>
        /// Отменить применение программы
        /// </summary>
        public void Disable()
        {
            // Only disables fragment programs; the program stays bound.
            GL.Disable((EnableCap)AssemblyProgramTargetArb.FragmentProgram);
        }

        /// <summary>
        /// Установить дополнительные переменные, используемые в программе
        /// </summary>
        /// <param name="index">Индекс параметра</param>
        /// <param name="parameter">Значение параметра</param>
        public void SetLocalParameter(int index, double[] parameter)
        {
            GL.Arb.ProgramLocalParameter4(AssemblyProgramTargetArb.FragmentProgram, index, parameter);
        }

        /// <summary>
        /// Установить дополнительные переменные, используемые в программе
        /// </summary>
        /// <param name="index">Индекс параметра</param>
        /// <param name="x">Значение</param>
        /// <param name="y">Значение</param>
        /// <param name="z">Значение</param>
        /// <param name="w">Значение</param>
        public void SetLocalParameter(int index, double x, double y, double z, double w)
        {
            GL.Arb.ProgramLocalParameter4(AssemblyProgramTargetArb.FragmentProgram, index, x, y, z, w);
        }
    }
}
