using System;
using System.IO;
using System.Threading.Tasks;
using DRAREREX.Framework.UI.WinFormControls;
using DRAREREX.Framework.Utility.Portability;
using NUnit.Framework;

namespace WinFormControls.Tests
{
    /// <summary>
    /// The client's broadcast to its other instances (--monitor): a killed instance leaves its pipe file behind.
    /// </summary>
    [TestFixture]
    public class PipeFormNotifierTests
    {
        [Test]
        public void ABroadcastGoesOnPastAPipeThatNobodyListensTo()
        {
            var notifier = PipeFormNotifier.Instance;
            var left = Path.Combine(Path.GetTempPath(), "CoreFxPipe_" + PortabilityUtils.Pipes.GetUniquePipeName());
            File.WriteAllText(left, string.Empty);
            try
            {
                var broadcast = Task.Run(() => notifier.SendBroadcastMessage(new PipeFormNotifier.Message(1)));
                Assert.That(broadcast.Wait(TimeSpan.FromSeconds(20)), Is.True);
            }
            finally
            {
                File.Delete(left);
            }
        }
    }
}
