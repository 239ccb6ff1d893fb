using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DRAREREX.Framework.UI.Utility
{
    /// <summary>
    /// Base of the bindable objects: raises PropertyChanged for the properties set through
    /// SetAndRaise.
    /// </summary>
    public abstract class BaseNotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Stores the value and raises PropertyChanged only when it differs from the stored one;
        /// returns whether it did.
        /// </summary>
        protected bool SetAndRaise<T>(ref T backingField, T newValue, [CallerMemberName] string propertyName = null)
        {
            return SetAndRaise(ref backingField, newValue, EqualityComparer<T>.Default, propertyName);
        }

        protected bool SetAndRaise<T>(ref T backingField, T newValue, IEqualityComparer<T> comparer, [CallerMemberName] string propertyName = null)
        {
            if (comparer.Equals(backingField, newValue))
            {
                return false;
            }
            backingField = newValue;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
