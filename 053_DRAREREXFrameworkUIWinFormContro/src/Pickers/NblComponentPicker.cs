/*
 * Picker showing a drop-down button whose list is a LazyLoadListView bound to DataSource through
 * Filter. AddNotSelectedItem, ReapplyFilter, DataSource and Filter are read only when
 * CreateDropDownControl builds the list. Changes made after that do not reach a list that already
 * exists.
 */
using System;
using System.Reactive;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.WinFormControls.ListView;

namespace DRAREREX.Framework.UI.WinFormControls.Pickers
{
    public class NblComponentPicker<T>
        : PickerBase<string, LazyLoadListView>
          where T : IBaseComponent
    {
        public NblComponentPicker()
        {
            Appearance = PickerAppearance.DropDownButton;
        }

        public bool AddNotSelectedItem { get; set; }

        public IComponentDataSource<T> DataSource { get; set; }
        public Func<IBaseComponent, bool> Filter { get; set; }

        public IObservable<Unit> ReapplyFilter { get; set; }

        protected override LazyLoadListView CreateDropDownControl()
        {
            var lv = new LazyLoadListView {AddNotSelectedItem = AddNotSelectedItem, ReapplyFilter = ReapplyFilter};
            lv.Bind(DataSource, Filter);
            return lv;
        }
    }
}
