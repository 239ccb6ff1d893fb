/*
 * Base for linked units, supplying property-change notification and an overridable Dispose that
 * does nothing by default.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
    public abstract class LinkedUnit : INotifyPropertyChanged, IDisposable
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The handler is copied to a local so that an unsubscribe between the null check and
            // the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        public virtual void Dispose()
        {
            
        }
    }
}
