using System;

namespace DRAREREX.BusinessLayer.Model
{
    public partial class LayoutManager
    {
        public event EventHandler FavoriteLayoutEnableChanged;
    }
}
