using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;
using RemoteProtocolConnector;

namespace Tools2.Tests
{
    /// <summary>
    /// RemoteProtocolConnector (177). The resource texts are their names (the strings did not come with the
    /// sources), so a message reads as the name of its resource.
    /// </summary>
    public class RemoteProtocolConnectorTests
    {
        private string _savedDirectory;

        [SetUp]
        public void EnterEmptyFolder()
        {
            _savedDirectory = Environment.CurrentDirectory;
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "rpc-" + Guid.NewGuid().ToString("N"))).FullName;
        }

        [TearDown]
        public void LeaveFolder()
        {
            string folder = Environment.CurrentDirectory;
            Environment.CurrentDirectory = _savedDirectory;
            Directory.Delete(folder, true);
        }

        private static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        [Test]
        public void StartWithoutConnectionStringsReportsEachChosenStep()
        {
            using (var form = new Form1())
            {
                form.Show();
                Find<ComboBox>(form, "cmbLanguage").SelectedIndex = 1;
                Find<CheckBox>(form, "chkWTSynonyms").Checked = true;
                Find<Button>(form, "btnStart").PerformClick();

                Assert.That(Find<CheckBox>(form, "chkMoveEvents").Text, Is.EqualTo("RuchkMoveEvents"));
                Assert.That(Find<TextBox>(form, "txtMessages").Text, Is.EqualTo(
                    "RuStart\r\nRuServConnFail_ConnStringEmpty\r\nRuIntellectTrigersNotFound\r\nRuFinish"));
            }
        }

        private static string Call(string language, string method, params object[] args)
        {
            Type updateDB = typeof(Form1).Assembly.GetType("RemoteProtocolConnector.UpdateDB");
            object instance = Activator.CreateInstance(updateDB, language);
            return (string)updateDB.GetMethod(method).Invoke(instance, args);
        }

        [Test]
        public void OnlyExactlyEnglishTakesTheEnglishTexts()
        {
            Assert.That(Call("English", "CreateLinks", null, "Data Source=b", false), Is.EqualTo("ServConnFail_ConnStringEmpty\r\n"));
            Assert.That(Call("english", "CreateLinks", null, "Data Source=b", false), Is.EqualTo("RuServConnFail_ConnStringEmpty\r\n"));
        }

        [Test]
        public void TriggerFileIsLookedForBeforeTheConnectionStrings()
        {
            Assert.That(Call("English", "CreateSynonymsProtocolToIntellect", null, null), Is.EqualTo("IntellectTrigersNotFound\r\n"));
            File.WriteAllText("intellecttriggers.wta", "CREATE TRIGGER tr_protocol_insert_events\nGO\n");
            Assert.That(Call("English", "CreateSynonymsProtocolToIntellect", null, null), Is.EqualTo("ServConnFail_ConnStringEmpty\r\n"));
        }
    }
}
