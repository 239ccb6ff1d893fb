using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.NumericControl;
using DRAREREX.Framework.UI.WinFormControls.ListView;
using DRAREREX.Framework.UI.WinFormControls.NumericControl;
using DRAREREX.Framework.UI.WinFormControls.Pickers;
using DRAREREX.Framework.Utility.DependencyInjector;
using Moq;
using NUnit.Framework;

namespace WinFormControls.Tests
{
    /// <summary>
    /// Editing in the configuration lists and fields: a row moved in a list, a number typed into a numeric field, and
    /// Enter in a drop-down whose OK is disabled.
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

        [Test]
        public void ANumberTooLongForADecimalIsRefusedLikeAnyOtherBadInput()
        {
            using (var container = new Container())
            {
                var field = new InputNumberComponent(container) { LegitimateValues = new NumericLegitimateValues(0, 1000) };
                field.Text = "5";

                Assert.That(() => field.Text = new string('9', 30), Throws.Nothing);
                Assert.That(field.Text, Is.EqualTo("5"));
            }
        }

        [Test]
        public void EnterDoesNotCloseADropDownWhoseOkIsDisabled()
        {
            using (var dialog = new EnterDialog())
            {
                var closed = false;
                dialog.Closed += (s, e) => closed = true;

                dialog.PressEnter();

                Assert.That(closed, Is.False);
            }
        }

        private class EnterDialog : DropDownDialogControl
        {
            public EnterDialog() : base(new Control())
            {
            }

            public void PressEnter()
            {
                ProcessDialogKey(Keys.Enter);
            }
        }

        // 053 TextBoxWithHintText (the bookmark settings' new category, the list filters).
        [Test]
        public void TextTypedIntoAHintBoxStaysWhenItsColourOrHintChanges()
        {
            using (var box = new DRAREREX.Framework.UI.WinFormControls.TextBoxWithHintText { HintText = "<name>" })
            {
                box.Text = "Entrance";
                box.ForeColor = Color.Blue;
                box.HintText = "<category>";

                Assert.AreEqual("Entrance", box.EditText);
                Assert.AreEqual(Color.Blue, box.ForeColor);
            }
        }
    }
}
