using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.WinFormControls.ListView;
using DRAREREX.Framework.Utility.DependencyInjector;
using Moq;
using NUnit.Framework;

namespace WinFormControls.Tests
{
    /// <summary>
    /// Editing in the configuration lists and fields: a row moved in a list.
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class ListAndInputTests
    {
        [Test]
        public void ARowMovedInAListKeepsEveryShownRowAtItsOwnIndex()
        {
            ServiceLocator.RegisterInstance(Mock.Of<IGlobalEvents>());
            try
            {
                var rows = new ObservableCollection<string>(Enumerable.Range(0, 8).Select(i => "row " + i));
                using (var form = new Form { Size = new Size(300, 400) })
                {
                    var list = new VirtualListView { ItemHeight = 20, Dock = DockStyle.Fill };
                    list.ItemCreating += (s, e) => e.Content = new Label();
                    form.Controls.Add(list);
                    list.DataSource = rows;
                    form.Show();

                    rows.Move(2, 5);
                    Application.DoEvents();

                    var indexes = list.DisplayItems().Select(item => item.ItemIndex).OrderBy(i => i);
                    Assert.That(indexes, Is.EqualTo(Enumerable.Range(0, 8)));
                }
            }
            finally
            {
                ServiceLocator.UnregisterInstance<IGlobalEvents>();
            }
        }
    }
}
