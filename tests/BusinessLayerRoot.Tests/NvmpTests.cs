using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Impl;
using NUnit.Framework;
using NVMP;

namespace BusinessLayerRoot.Tests
{
    /// <summary>NVMP's main window against the stand-ins (the monitor draws the stand-in engine's test pictures).</summary>
    [TestFixture]
    public class NvmpTests
    {
        private static void Pump(int milliseconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>Pumps the window's messages until done holds, for 15 s at most; whether it held.</summary>
        private static bool WaitFor(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < 15000)
                Pump(50);
            return done();
        }

        /// <summary>The times of the frames the monitor drew last, one a view.</summary>
        private static List<ulong> FrameTimes(FormMain form)
        {
            return Field<IMonitorContainer>(form, "_monitor").ResultsVideo.Select(r => r.TimestampQword).ToList();
        }

        private static ulong FrameTime(FormMain form)
        {
            return FrameTimes(form).Single();
        }

        [Test, Apartment(ApartmentState.STA)]
        public void NvmpListsTheDomainLaysOutViewsAndPlaysPausesAndStepsTheCompressor()
        {
            using (IRoot root = new Root("127.0.0.1", Platform.Port))
            {
                List<ICamera> cameras = new List<ICamera>(root.Domain.Cameras);
                List<IVmdaDatabase> databases = root.Domain.Hosts.SelectMany(h => h.VmdaDatabases).ToList();
                FormMain form = new FormMain("127.0.0.1", Platform.Port, cameras, databases, root);
                form.Show();
                Pump(1000);
                try
                {
                    CollectionAssert.AreEqual(new[] { "CAM1", "CAM2" }, Field<ListBox>(form, "camerasList").Items.Cast<ICamera>().Select(c => c.Name));
                    CollectionAssert.AreEqual(new[] { "VMDA1" }, Field<ListBox>(form, "databasesList").Items.Cast<IVmdaDatabase>().Select(d => d.Name));

                    ToolStripComboBox layouts = Field<ToolStripComboBox>(form, "layoutsBox");
                    object drawer = Field<object>(form, "_drawer");
                    object layoutManager = Field<object>(form, "_layoutManager");
                    List<int> views = new List<int>();
                    for (int i = 0; i < layouts.Items.Count; i++)
                    {
                        layouts.SelectedIndex = i;
                        Pump(200);
                        int layout = (int)drawer.GetType().GetProperty("Layout").GetValue(drawer);
                        views.Add((int)layoutManager.GetType().GetMethod("GetViewCount").Invoke(layoutManager, new object[] { layout }));
                    }
                    CollectionAssert.AreEqual(new[] { 1, 4, 6, 9, 16 }, views);

                    // The CompressorParams dialog: the first camera, 5 objects, 3 days back.
                    System.Windows.Forms.Timer dialogFiller = new System.Windows.Forms.Timer { Interval = 100 };
                    dialogFiller.Tick += (sender, e) =>
                    {
                        CompressorParams dialog = Application.OpenForms.OfType<CompressorParams>().FirstOrDefault();
                        if (dialog == null || !dialog.Visible)
                            return;
                        dialogFiller.Stop();
                        ((ComboBox)dialog.Controls.Find("sourcesList", true)[0]).SelectedIndex = 0;
                        ((NumericUpDown)dialog.Controls.Find("maxObjects", true)[0]).Value = 5;
                        ((NumericUpDown)dialog.Controls.Find("offset", true)[0]).Value = 3;
                        ((Button)dialog.Controls.Find("ok", true)[0]).PerformClick();
                    };
                    dialogFiller.Start();
                    Field<ToolStripButton>(form, "compressButton").PerformClick();
                    dialogFiller.Dispose();
                    StringAssert.StartsWith("CAM1: 5 objects from " + DateTime.Now.AddDays(-3).ToString("d"), Field<ToolStripStatusLabel>(form, "statusLabel").Text);

                    // The monitor's commands run on its own thread: each change is awaited.
                    Assert.IsTrue(WaitFor(() => FrameTimes(form).Count == 1), "the compressor's view alone is drawn");
                    ulong started = FrameTime(form);
                    Assert.IsTrue(WaitFor(() => FrameTime(form) > started), "plays");

                    Field<ToolStripButton>(form, "pauseButton").PerformClick();
                    ulong paused = 0;
                    Assert.IsTrue(WaitFor(() =>
                    {
                        paused = FrameTime(form);
                        Pump(300);
                        return FrameTime(form) == paused;
                    }), "pauses");
                    Pump(500);
                    Assert.AreEqual(paused, FrameTime(form), "stays paused");

                    Field<ToolStripButton>(form, "stepButton").PerformClick();
                    Assert.IsTrue(WaitFor(() => FrameTime(form) != paused), "steps");
                    Assert.AreEqual(paused + 40, FrameTime(form), "steps one frame");
                }
                finally
                {
                    form.Close();
                    Pump(300);
                }
            }
        }
    }
}
