using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.Utility.DependencyInjector;
using OpenTK.Graphics.OpenGL;

// ReSharper disable VirtualMemberCallInConstructor

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers
{
    /// <summary>
    /// Implementaion of <see cref="IGraphicControlRenderer"/>
    /// </summary>
    public class GraphicControlRenderer : BaseGraphicRenderer, IGraphicControlRenderer
    {
        #region Fields

        private bool _shouldStyleBeUpdated;
        private Size _glListCachedSize;
        private int _glListId;
        private IResourceManager _resourceManager;

        #endregion

        #region Properties

        protected IResourceManager ResourceManager => _resourceManager ??= ServiceLocator.GetInstance<IResourceManager>();

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="GraphicControlRenderer"/>
        /// </summary>
        public GraphicControlRenderer()
        {
            _glListId = -1;
            _shouldStyleBeUpdated = true;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Draws the background of the control.
        /// <remarks>The drawing is canceled if the color of the background is transparent</remarks>
        /// </summary>
        /// <param name="control">The control to be drawn.</param>
        /// <param name="graphics">The graphics used to paint the background.</param>
        public virtual void DrawBackground(IGraphicControl control, IGraphics graphics)
        {
            Guard.ArgumentNotNull(control, "control");

            // A fully transparent background skips drawing, and no display list is allocated for
            // it.
            if (IsDisposed || control.BackgroundAlpha == 0)
            {
                return;
            }

            // The list id is kept in a field so later calls replay or overwrite the same display
            // list instead of generating a new one each time.
            _glListId = GetCallList(_glListId);

            // A successful replay draws the whole background, so nothing below needs to run on the
            // fast path.
            if (ExecuteCallList(control, _shouldStyleBeUpdated, _glListCachedSize, _glListId))
            {
                return;
            }

            // Textures are created before GL.NewList so their loading is not compiled into the
            // display list.
            checkStyle(control);

            GL.NewList(_glListId, ListMode.CompileAndExecute);
            OnDrawBackground(control);
            GL.EndList();

            // The size is recorded only after compiling, so a resize forces the next call to
            // rebuild the list.
            _glListCachedSize = control.Size;
        }

        /// <summary>
        /// Invalidate all renderer information about style.
        /// Set flag to automatically recreate internal variables that are dependent on style(colors, fonts, etc.)
        /// </summary>
        public virtual void InvalidateStyle()
        {
            _shouldStyleBeUpdated = true;
        }

        /// <inheritdoc/>
        public override void Dispose()
        {
            // The display list is deleted and the id reset to -1, so a second Dispose call is a
            // no-op.
            if (IsDisposed)
            {
                return;
            }
            OpenGLHelper.DeleteCallList(_glListId);
            _glListId = -1;

            base.Dispose();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Measures the size of the text. The resulting size is influenced by specified text formatting options.
        /// </summary>
        /// <param name="text">The text to measure.</param>
        /// <param name="font">The font to measure the text with.</param>
        /// <param name="flags">The flags to define appearance of the text.</param>
        /// <returns>The measured size.</returns>
        protected Size MeasureText(string text, ThemeFont font, TextFormatFlags flags = TextFormatFlags.Default)
        {
            // Uses the texture manager when there is one, otherwise measures with GDI, so text can
            // be measured before a texture manager exists.
            return TextureManager?.MeasureText(text, font, flags) ?? TextToBitmapConverterGDI.Measure(text, font.GetFont(), flags);
        }

        /// <summary>
        /// Measures the size of the text. The resulting size is influenced by specified text formatting options.
        /// </summary>
        /// <param name="text">The text to measure.</param>
        /// <param name="font">The font to measure the text with.</param>
        /// <param name="flags">The flags to define appearance of the text.</param>
        /// <param name="maxSize">The maximum size of the text. The size of the text cannot be greater.</param>
        /// <returns>The measured size.</returns>
        protected Size MeasureText(string text, ThemeFont font, TextFormatFlags flags, Size maxSize)
        {
            return TextureManager?.MeasureText(text, font, flags, maxSize) ?? TextToBitmapConverterGDI.Measure(text, font.GetFont(), flags, maxSize, false);
        }

        /// <summary>
        /// Draws the background of the control.
        /// </summary>
        /// <param name="control">The control to be drawn.</param>
        protected virtual void OnDrawBackground(IGraphicControl control)
        {
            // Image sources have a fixed priority: a composite image first, then a simple image,
            // then a plain colour fill; only one is drawn.
            if (control.CompositeBackgroundImage != null)
            {
                control.CompositeBackgroundImage.Size = control.Size;
                // Images are tinted white, so only the background alpha (0-255 mapped to 0-1, e.g.
                // 128 gives about 0.5) changes them.
                GL.Color4(1f, 1f, 1f, control.BackgroundAlpha / 255.0f);
                drawCompositeBackgroundImage(control);
                return;
            }
            if (control.BackgroundImage != null)
            {
                GL.Color4(1f, 1f, 1f, control.BackgroundAlpha / 255.0f);
                drawSimpleBackgroundImage(control);
                return;
            }

            if (control.BackgroundColor != Color.Transparent)
            {
                OpenGLHelper.FillRectangle(new Point(0, 0),
                                           new Point(control.Width, control.Height),
                                           Color.FromArgb(control.BackgroundAlpha,
                                                          control.BackgroundColor));
            }
        }

        /// <summary>
        /// Lazily allocates one display list name; -1 means none has been generated yet, so an
        /// existing id is returned unchanged and never regenerated.
        /// </summary>
        protected static int GetCallList(int glListId)
        {
            if (glListId == -1)
            {
                return GL.GenLists(1);
            }
            return glListId;
        }

        /// <summary>
        /// Replays the cached display list only when the style is current and the control size
        /// matches the size it was compiled at; otherwise the caller must recompile it.
        /// </summary>
        protected static bool ExecuteCallList(IGraphicControl control, bool shouldCallListBeUpdated, Size glListCachedSize, int glListId)
        {
            return !shouldCallListBeUpdated &&
                   glListCachedSize.Equals(control.Size) &&
                   OpenGLHelper.TryCallList(glListId);
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// Runs only after the style has been invalidated; it loads every background texture and
        /// then clears the flag so later rebuilds skip loading.
        /// </summary>
        private void checkStyle(IGraphicControl control)
        {
            if (!_shouldStyleBeUpdated)
            {
                return;
            }

            if (control.BackgroundImage != null)
            {
                CreateTextureFromResource(control.BackgroundImage, control.BackgroundImageLayout == ImageLayoutType.Tile);
            }

            string filePath;

            if (control.CompositeBackgroundImage != null)
            {
                // Every ContentAlignment value is probed, since any of the nine positions may hold
                // its own image.
                foreach (ContentAlignment contentAlignment in Enum.GetValues(typeof(ContentAlignment)))
                {
                    if (control.CompositeBackgroundImage.GetImageAt(contentAlignment, out filePath))
                    {
                        CreateTextureFromResource(filePath, control.CompositeBackgroundImage.ImageLayout == ImageLayoutType.Tile);
                    }
                }
            }

            _shouldStyleBeUpdated = false;
        }

        private void drawSimpleBackgroundImage(IGraphicControl control)
        {
            // A texture that cannot be created leaves the background empty rather than throwing.
            var texture = CreateTextureFromResource(control.BackgroundImage, control.BackgroundImageLayout == ImageLayoutType.Tile);

            if (texture == null)
            {
                return;
            }

            var controlRectangle = new Rectangle(new Point(0, 0), control.Size);
            
            if (texture.IsTiled)
            {
                texture.DrawTiled(controlRectangle);
                return;
            }

            var resultingRectangle = LayoutUtils.CalculateImageRectangle(controlRectangle, texture.OriginalImageSize, control.BackgroundImageLayout);
            texture.Draw(resultingRectangle);
        }

        private void drawCompositeBackgroundImage(IGraphicControl control)
        {
            Rectangle resultingRectangle;
            string filePath;

            foreach (ContentAlignment contentAlignment in Enum.GetValues(typeof(ContentAlignment)))
            {
                // A slot is drawn only when it has both an image and a rectangle.
                if (control.CompositeBackgroundImage.GetImageAt(contentAlignment, out filePath) && control.CompositeBackgroundImage.GetImageRect(contentAlignment, out resultingRectangle))
                {
                    bool isTiled = control.CompositeBackgroundImage.ImageLayout == ImageLayoutType.Tile;
                    var texture = CreateTextureFromResource(filePath, isTiled);

                    if (texture == null)
                    {
                        continue;
                    }

                    if (isTiled)
                    {
                        texture.DrawTiled(resultingRectangle);
                    }
                    else
                    {
                        texture.Draw(resultingRectangle);
                    }
                }
            }
        }

        #endregion
    }
}
