using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MMStorageMonitor;
using NUnit.Framework;
using static EventTools.Tests.JobsTests;

namespace EventTools.Tests
{
    /// <summary>The block map, the dump files and the volume files of MMStorageMonitor, with no live storage.</summary>
    [TestFixture]
    public class StorageMonitorRulesTests
    {
        private string _folder;
        private mainForm _form;

        [SetUp]
        public void Open()
        {
            _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            _form = new mainForm(AdminHelper(null));
            OpenDialogsIn(_form, _folder);
            _form.Show();
        }

        [TearDown]
        public void Close()
        {
            _form.Dispose();
            Directory.Delete(_folder, true);
        }

        private string Click(string button, string file)
        {
            return AnswerDialogs(() => Find<ToolStrip>(_form, "toolStrip1").Items[button].PerformClick(), file);
        }

        private Color Cell(int block)
        {
            return ((Bitmap)Find<PictureBox>(_form).Image).GetPixel(block % 64 * 8 + 4, block / 64 * 8 + 4);
        }

        [Test, Timeout(10000)]
        public void ABlockOfAllThirtyTwoSourcesListsThemAll()
        {
            Assert.AreEqual(string.Join(", ", Enumerable.Range(1, 32)), new BlockInfo { sources = -1 }.Sources);
        }

        [Test]
        public void SelectedSourceOrContextHighlightsItsBlocksAndAClickedBlockShowsItsFields()
        {
            string dump = Path.Combine(_folder, "dump.XML");
            File.WriteAllText(dump, @"<dump volume='E:\vol.dat'>
  <contexts>
    <context id='1' name='Archive 1'><source uuid='a' name='camera 1'/><source uuid='b' name='camera 2'/></context>
    <context id='2' name='Archive 2'/>
  </contexts>
  <blocks>
    <block id='0' type='index'/><block id='1' type='data' context='1' sources='1'/>
    <block id='2' type='data' context='1' sources='3'/><block id='3' type='data' context='2' sources='2'/>
    <block id='4' type='bad'/>
  </blocks>
</dump>");
            Assert.IsNull(Click("openDumpButton", dump));
            TreeView tree = Find<TreeView>(_form);
            TreeNode archive1 = tree.Nodes[0].Nodes[0];
            CollectionAssert.AreEqual(new[] { Color.Black, Color.Green, Color.Green, Color.Green, Color.Red }.Select(c => c.ToArgb()), Enumerable.Range(0, 5).Select(i => Cell(i).ToArgb()));

            // Source 2 is bit 1 of a block's sources, within its own context only.
            tree.SelectedNode = archive1.Nodes[1];
            CollectionAssert.AreEqual(new[] { Color.Green, Color.DarkGreen, Color.Green }.Select(c => c.ToArgb()), Enumerable.Range(1, 3).Select(i => Cell(i).ToArgb()));
            tree.SelectedNode = tree.Nodes[0].Nodes[1];
            CollectionAssert.AreEqual(new[] { Color.Green, Color.Green, Color.DarkGreen }.Select(c => c.ToArgb()), Enumerable.Range(1, 3).Select(i => Cell(i).ToArgb()));
            Assert.AreEqual(0, tree.Nodes[0].Nodes[1].Nodes.Count);

            MethodInfo mouseDown = typeof(mainForm).GetMethod("pictureBox_MouseDown", BindingFlags.NonPublic | BindingFlags.Instance);
            PropertyGrid fields = Find<PropertyGrid>(_form);
            mouseDown.Invoke(_form, new object[] { null, new MouseEventArgs(MouseButtons.Left, 1, 2 * 8 + 1, 1, 0) });
            Assert.AreEqual("1, 2", ((BlockInfo)fields.SelectedObject).Sources);
            fields.SelectedObject = null;
            mouseDown.Invoke(_form, new object[] { null, new MouseEventArgs(MouseButtons.Left, 1, 5 * 8 + 1, 1, 0) });
            Assert.IsNull(fields.SelectedObject);
        }

        [Test]
        public void DumpFileOfAnotherFormIsReportedAndNothingShown()
        {
            string dump = Path.Combine(_folder, "dump.XML");
            File.WriteAllText(dump, "<volume name='E:\\vol.dat'/>");
            Assert.IsNotNull(Click("openDumpButton", dump));
            Assert.AreEqual(0, Find<TreeView>(_form).Nodes.Count);
            Assert.IsFalse(Find<PictureBox>(_form).Visible);
        }

        [Test]
        public void VolumeIsDumpedBesideItsFileAndItsBlocksShown()
        {
            string volume = Path.Combine(_folder, "vol.dat");
            byte[] blocks = new byte[3 * 4096];
            blocks[10] = blocks[2 * 4096 + 4095] = 1;
            File.WriteAllBytes(volume, blocks);
            Assert.IsNull(Click("openVolumeButton", volume));
            Assert.IsTrue(File.Exists(volume + ".XML"));
            Assert.AreEqual(volume, Find<TreeView>(_form).Nodes.Cast<TreeNode>().Single().Text);
            CollectionAssert.AreEqual(new[] { Color.Green, Color.White, Color.Green }.Select(c => c.ToArgb()), Enumerable.Range(0, 3).Select(i => Cell(i).ToArgb()));
        }
    }
}
