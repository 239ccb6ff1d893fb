/*
 * A picker shown as a drop-down button whose drop-down is a LazyLoadListView bound to DataSource.
 */
using System;

using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.WinFormControls.ListView;
using DRAREREX.Framework.UI.WinFormControls.Pickers;

using Unit = System.Reactive.Unit;


namespace DRAREREX.Framework.UI.WinFormControls.Pickers
{
    public class NblComponentPicker : PickerBase<string, LazyLoadListView>
    {
        public NblComponentPicker()
        {
            Appearance = PickerAppearance.DropDownButton;
        }


        public bool AddNotSelectedItem { get; set; }

        public IComponentDataSource DataSource { get; set; }

        public Func<IBaseComponent, bool> Filter { get; set; }

        public IObservable<Unit> ReapplyFilter { get; set; }


        /// <summary>
        /// Each new list copies AddNotSelectedItem, Filter and ReapplyFilter as they stand when it
        /// is built and then binds DataSource, so later changes to these properties reach only
        /// lists built afterwards.
        /// </summary>
        protected override LazyLoadListView CreateDropDownControl()
        {
            var list = new LazyLoadListView
                {
                    AddNotSelectedItem = AddNotSelectedItem,
                    Filter = Filter,
                    ReapplyFilter = ReapplyFilter
                };

            list.Bind(DataSource);

            return list;
        }
    }
}
