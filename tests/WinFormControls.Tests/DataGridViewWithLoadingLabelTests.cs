using System.Data;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.WinFormControls.DataGridViewControls;
using NUnit.Framework;

namespace WinFormControls.Tests
{
    /// <summary>
    /// The configuration dialogs' host tables: new data keeps the column widths the user set.
    /// </summary>
    [TestFixture]
    public class DataGridViewWithLoadingLabelTests
    {
        private static DataTable table(params string[] columns)
        {
            var result = new DataTable();
            foreach (var column in columns) result.Columns.Add(column);
            return result;
        }

        [Test]
        public void NewDataKeepsTheUsersColumnWidths()
        {
            using (var form = new Form())
            using (var grid = new DataGridViewWithLoadingLabel())
            {
                form.Controls.Add(grid);
                form.Show();
                grid.SetWaitingForDataState();
                Assert.IsTrue(grid.Controls.OfType<Label>().Single().Visible);

                grid.SetDataAndRestoreColumns(table("Camera", "Host"));
                Assert.IsFalse(grid.Controls.OfType<Label>().Single().Visible);
                grid.Columns["Camera"].Width = 150;

                grid.SetDataAndRestoreColumns(table("Camera", "Host", "State"));

                Assert.AreEqual(150, grid.Columns["Camera"].Width);
                Assert.AreEqual(3, grid.Columns.Count);
            }
        }
    }
}
