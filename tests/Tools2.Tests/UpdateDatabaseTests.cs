using System.IO;
using NUnit.Framework;

namespace Tools2.Tests
{
    /// <summary>
    /// update_database (178): no database server runs here, and Mono has no OLE DB, so a run ends in its error path:
    /// logged, finished, exit 0. The connection string of the key name comes from the cs.dll stand-in (CS_&lt;key&gt;).
    /// </summary>
    public class UpdateDatabaseTests
    {
        [Test]
        public void ScriptRunWithoutServerLogsTheErrorAndFinishes()
        {
            using (var run = new ToolRun())
            {
                run.CopyPrograms();
                File.WriteAllText(Path.Combine(run.Dir, "tables.sql"), "CREATE TABLE t (a int)\nGO\n");
                var result = run.Run("update_database.exe", "CS_data=Provider=SQLOLEDB;Data Source=127.0.0.1,1;Initial Catalog=Intellect;User ID=sa;Password=secret", "data", "tables.sql");

                Assert.That(result.Item1, Is.EqualTo(0));
                string log = File.ReadAllText(Path.Combine(run.Dir, "update_database.log"));
                Assert.That(log, Does.Contain("Command line : ").And.Contain("update_database.exe data tables.sql"));
                Assert.That(log, Does.Match(@"Error Message : .+\r?\n.*Finish!"));
            }
        }

        [Test]
        public void TooFewArgumentsShowTheUsageAndWriteNoLog()
        {
            using (var run = new ToolRun())
            {
                run.CopyPrograms();
                using (var process = run.Start("update_database.exe", "", "data"))
                {
                    // The usage waits in a message box for the user; nothing has been logged meanwhile.
                    bool ended = process.WaitForExit(4000);
                    if (!ended)
                        process.Kill();
                    Assert.That(ended, Is.False);
                    Assert.That(File.Exists(Path.Combine(run.Dir, "update_database.log")), Is.False);
                }
            }
        }
    }
}
