using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using DRAREREX.Framework.UI.GraphicControls.OpenGL;
using NUnit.Framework;
using OpenTK;
using OpenTK.Graphics;

namespace GraphicControls.Tests
{
    // Drawing through 003's OpenGL helpers on a GL control (run under Xvfb), which also loads the GL entry points.
    [TestFixture]
    public class OpenGLDrawingTests
    {
        [Test]
        public void FrameAfterTheContextIsClearedDrawsNothing()
        {
            using (var form = new Form { ClientSize = new Size(320, 240) })
            using (var control = new GLControl(GraphicsMode.Default) { Dock = DockStyle.Fill })
            {
                form.Controls.Add(control);
                form.Show();
                var context = new RenderingContext(false, null);
                context.SetContext(control.Context, control.WindowInfo);
                context.SetRenderingAreaBounds(form.ClientRectangle);

                // As when the pane's window handle is destroyed and the frame timer still ticks.
                context.ClearContext();

                Assert.DoesNotThrow(() =>
                {
                    context.BeginDraw();
                    context.EndDraw();
                });
            }
        }

        [Test]
        public void HatchingAnAreaLowerOrNarrowerThanTheStepEnds()
        {
            using (var form = new Form { ClientSize = new Size(320, 240) })
            using (var control = new GLControl(GraphicsMode.Default) { Dock = DockStyle.Fill })
            {
                form.Controls.Add(control);
                form.Show();

                // Run off the UI thread, where no context is current, so a loop that never ends cannot hold the test.
                var low = Task.Run(() => OpenGLHelper.DrawHatchingArea(new Rectangle(0, 0, 200, 6), 10, Color.Gray));
                var narrow = Task.Run(() => OpenGLHelper.DrawHatchingArea(new Rectangle(0, 0, 6, 200), 10, Color.Gray));

                Assert.IsTrue(low.Wait(5000), "low area");
                Assert.IsTrue(narrow.Wait(5000), "narrow area");
            }
        }
    }
}
