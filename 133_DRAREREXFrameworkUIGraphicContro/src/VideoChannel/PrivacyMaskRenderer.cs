namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel
{
    using global::System;
    using global::System.Drawing;
    using static Norvivio.Bl.Settings.GDPRSettings.Types;
    using Framework.BaseUtils;
    using Framework.UI.Contracts;
    using Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.Renderer;
    using Framework.UI.Contracts.GraphicControls.VideoFrame;
    using OpenTK.Graphics.OpenGL;

    /// <summary>
    /// Класс предназначен для рисования масок приватности.
    /// </summary>
    public class PrivacyMaskRenderer : IPrivacyMaskRenderer
    {
        /// <summary>
        /// Программа для рендеринга масок приватности. Закрашивает черным цветом.
        /// </summary>
        private const string BLACK_SHADER_CODE = @"!!ARBfp1.0
            TEMP black;
            MOV black, {0.0, 0.0, 0.0, 1.0};
            MOV result.color, black;
            END";

        /// <summary>
        /// Программа для рендеринга масок приватности. Создает эффект мозайки.
        /// </summary>
        private const string MOSAIC_SHADER_CODE = @"!!ARBfp1.0
            TEMP maskSize, invMaskSize, texCoord; 
            MOV maskSize, program.local[0];
            MOV invMaskSize, program.local[1];
            MOV texCoord, fragment.texcoord[0];
            MUL texCoord, texCoord, invMaskSize;
            FLR texCoord, texCoord;
            MUL texCoord, texCoord, maskSize;
            TEX result.color, texCoord, texture[0], 2D;
            END";

        /// <summary>
        /// Минимальный размер текстуры для рендеринга мозайки.
        /// </summary>
        private const int MIN_TEXTURE_SIZE = 1024;

        /// <summary>
        /// Максимальный размер контрола для рендеринга мозайки.
        /// </summary>
        private const int MAX_SIZE = 1000;

        /// <summary>
        /// Минимальный размер контрола для рендеринга мозайки.
        /// </summary>
        private const int MIN_SIZE = 100;

        /// <summary>
        /// Каждые REDUCTION_SIZE пикселей при увеличении размера контрола размер ячейки признака будет уменьшаться на единицу.
        /// </summary>
        private const int REDUCTION_SIZE = 2;

        /// <summary>
        /// Мaксимальное количество уменьшений.
        /// </summary>
        private const int MAX_REDUCTION = 5;

        private readonly ITextureHolder _textureHolder;
        private readonly IVideoFrame _videoFrame;
        private readonly EPrivacyMaskType _maskType;
        private readonly ShaderProgram _shaderProgram;

        /// <summary>
        /// Конструкор.
        /// </summary>
        /// <param name="textureHolder">Объект, в котором находится текстура.</param>
        /// <param name="maskType">Тип маски приватности.</param>
        /// <exception cref="ArgumentNullException">
        ///     Ошибка генерируется в следующих случаях:
        ///     1. <paramref name="textureHolder"/> равна null.
        /// </exception>
        public PrivacyMaskRenderer(ITextureHolder textureHolder, EPrivacyMaskType maskType)
        {
            _textureHolder = Guard.ArgumentNotNull(textureHolder, nameof(textureHolder));
            _maskType = maskType;
            _shaderProgram = createShaderProgram(maskType);
        }

        /// <summary>
        /// Конструкор.
        /// </summary>
        /// <param name="videoFrame">Объект, в котором находится текстура.</param>
        /// <param name="maskType">Тип маски приватности.</param>
        /// <exception cref="ArgumentNullException">
        ///     Ошибка генерируется в следующих случаях:
        ///     1. <paramref name="videoFrame"/> равна null.
        /// </exception>
        public PrivacyMaskRenderer(IVideoFrame videoFrame, EPrivacyMaskType maskType)
        {
            _videoFrame = Guard.ArgumentNotNull(videoFrame, nameof(videoFrame));
            _maskType = maskType;
            _shaderProgram = createShaderProgram(maskType);
        }

        private static ShaderProgram createShaderProgram(EPrivacyMaskType maskType)
        {
            return new ShaderProgram(maskType == EPrivacyMaskType.Black ? BLACK_SHADER_CODE : MOSAIC_SHADER_CODE);
        }

        /// <summary>
        /// Нарисовать маску.
        /// </summary>
        /// <param name="drawFigure">Делегат, который рисует фигуру с текстурой.</param>
        /// <param name="drawingArea">Размер области рисования.</param>
        /// <param name="freezeTexture">Замороженная текстура.</param>
        public void Draw(Action<ITexture> drawFigure, IVideoFrameDrawingArea drawingArea, ITexture freezeTexture = null)
        {
            // A frozen texture takes priority. Only one of the video frame and the texture holder
            // is set, depending on the constructor used.
            var texture = freezeTexture ?? _videoFrame?.VideoData?.Texture ?? _textureHolder?.Texture;
            if (texture?.IsInitialized != true)
            {
                return;
            }

            var drawingAreaSize = drawingArea.GetVideoSize();
            if (drawingAreaSize.Width <= 0
                || drawingAreaSize.Height <= 0)
            {
                return;
            }

            // Clears any fragment program left bound and enabled by earlier drawing before this
            // one is enabled.
            GL.Arb.BindProgram(AssemblyProgramTargetArb.FragmentProgram, 0);
            GL.Disable((EnableCap)AssemblyProgramTargetArb.FragmentProgram);
            if (_maskType == EPrivacyMaskType.Mosaic)
            {
                // The black program samples no texture, so only the mosaic binds one. The bind
                // must come before prepareMosaicShader, whose TexParameter calls act on the bound
                // texture.
                texture.Bind();
            }

            _shaderProgram.Enable();
            try
            {
                if (_maskType == EPrivacyMaskType.Mosaic)
                {
                    prepareMosaicShader(texture, drawingAreaSize);
                }

                drawFigure(texture);
            }
            finally
            {
                // Runs while this program is still bound, so its locals read zero until the next
                // prepare.
                if (_maskType == EPrivacyMaskType.Mosaic)
                {
                    GL.Arb.ProgramLocalParameter4(AssemblyProgramTargetArb.FragmentProgram, 0, 0f, 0f, 0f, 0f);
                    GL.Arb.ProgramLocalParameter4(AssemblyProgramTargetArb.FragmentProgram, 1, 0f, 0f, 0f, 0f);
                }

                _shaderProgram.Disable();
            }
        }

        /// <summary>
        /// Подготовить мозайку.
        /// </summary>
        /// <param name="texture">Текстура.</param>
        /// <param name="drawingArea">Размер области рисования.</param>
        private void prepareMosaicShader(ITexture texture, Size drawingArea)
        {
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Linear);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)TextureMagFilter.Linear);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapS, (int)TextureWrapMode.ClampToEdge);
            GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureWrapT, (int)TextureWrapMode.ClampToEdge);

            // Example: an 800x600 area gives an exponent of 5 - 2*800/1000 + 1000/1000 = 4.4, so a
            // cell of about 21 texels. Across the clamped range the cell stays between about 21
            // (1000x1000) and 31 (100x100).
            var cellSize = calculateMosaicCellSize(drawingArea);
            // Textures narrower than 1024 are treated as 1024 wide, with the aspect ratio kept. A
            // 640x480 texture is handled as 1024x768, so its cells cover a smaller fraction of the
            // image.
            var textureWidth = Math.Max(texture.TextureSize.Width, MIN_TEXTURE_SIZE);
            var textureHeight = textureWidth / ((double)texture.TextureSize.Width / texture.TextureSize.Height);

            // Cell size as a fraction of texture coordinates. The program divides by it, floors
            // and multiplies back, so every fragment in a cell samples the same texel.
            var maskWidth = cellSize / textureWidth;
            var maskHeight = cellSize / textureHeight;

            _shaderProgram.SetLocalParameter(0, maskWidth, maskHeight, 0.0, 0.0);
            _shaderProgram.SetLocalParameter(1, 1 / maskWidth, 1 / maskHeight, 0.0, 0.0);
        }

        /// <summary>
        /// Рассчитать размер ячейки мозайки.
        /// </summary>
        /// <param name="drawingArea">Размер области рисования.</param>
        private static double calculateMosaicCellSize(Size drawingArea)
        {
            // The area is clamped to 1000 per side, and the width term is floored at 100, so the
            // reduction term stays between 3.0 and 4.8.
            var width = Math.Min(drawingArea.Width, MAX_SIZE);
            var height = Math.Min(drawingArea.Height, MAX_SIZE);
            var redectionValue = MAX_REDUCTION - REDUCTION_SIZE * Math.Max(width, MIN_SIZE) / 1000.0;
            return Math.Pow(2, redectionValue + Math.Sqrt(Math.Pow(width, 2) + Math.Pow(height, 2)) / 1000);
        }

        public void Dispose()
        {
            _shaderProgram?.Dispose();
        }
    }
}
