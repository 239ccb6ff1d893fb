using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DRAREREX.Framework.UI.WinFormControls.Pickers;
using Norvivio.Bl.Config;
using NUnit.Framework;

namespace WinFormControls.Tests
{
    /// <summary>
    /// A folder picked in a picker's drop-down (the archive editor's root folder picker): its Validator may refuse the
    /// folder, which then stays out of the picker with the error shown in the still open drop-down.
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class PickerTests
    {
        [Test]
        public void ValidatorRefusesAUsedFolderAndAnAcceptedOneBecomesTheValue()
        {
            var view = new FolderView();
            var adapter = new Adapter();
            var picker = new FolderPicker(view) { Validator = f => f.Path == @"\\srv\used" ? "already used" : null };
            picker.DisplayAdapter = adapter;
            var changes = 0;
            picker.ValueChanged += (s, e) => changes++;
            using (var form = new Form())
            {
                form.Controls.Add(picker);
                form.Show();

                adapter.Open();
                view.Choose(new FileInfo { Path = @"\\srv\used" });
                Assert.That(picker.Value, Is.Null);
                Assert.That(view.Error, Is.EqualTo("already used"));
                Assert.That(adapter.Closed, Is.False);

                view.Choose(new FileInfo { Path = @"\\srv\free" });
                Assert.That(picker.Value.Path, Is.EqualTo(@"\\srv\free"));
                Assert.That(changes, Is.EqualTo(1));
                Assert.That(adapter.Closed, Is.True);
            }
        }

        /// <summary>
        /// A picker over a UITypeEditor (ColorPicker's base): the editor's own drop-down is shown under the picker and
        /// the picker waits until the editor closes it; the value the editor returns then becomes the picker's value.
        /// </summary>
        [Test]
        public void TheValueAnEditorReturnsAfterClosingItsDropDownBecomesTheValue()
        {
            var picker = new RedPicker();
            var adapter = new Adapter();
            picker.DisplayAdapter = adapter;
            using (var form = new Form())
            {
                form.Controls.Add(picker);
                form.Show();

                adapter.Open();
                Assert.That(RedEditor.ReturnedAfterClose, Is.True);
                Assert.That(picker.Value, Is.EqualTo(Color.Red));
                Assert.That(adapter.Closed, Is.True);
            }
        }

        private class RedEditor : UITypeEditor
        {
            public static bool ReturnedAfterClose;

            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                var service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                var control = new Control { Size = new Size(100, 50) };
                var closed = false;
                var timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) => { timer.Stop(); closed = true; service.CloseDropDown(); };
                timer.Start();
                service.DropDownControl(control);
                ReturnedAfterClose = closed;
                return Color.Red;
            }
        }

        private class RedPicker : SvcPickerBase<Color, RedEditor>
        {
        }

        private class FolderView : BaseDropDownPickerView
        {
            public string Error;

            public void Choose(FileInfo folder) => SetSelectedValue(folder);

            public override void SetError(string message) => Error = message;
        }

        private class FolderPicker : PickerBase<FileInfo, BaseDropDownPickerView>
        {
            private readonly BaseDropDownPickerView _view;

            public FolderPicker(BaseDropDownPickerView view) { _view = view; }

            protected override BaseDropDownPickerView CreateDropDownControl() => _view;
        }

        private class Adapter : PickerDisplayAdapterBase
        {
            private readonly Control _display = new Control();

            public bool Closed;

            public override Control DisplayControl => _display;

            public void Open() => OnDropDown();

            public override void AdjustForCloseDropDown() => Closed = true;
        }
    }
}
