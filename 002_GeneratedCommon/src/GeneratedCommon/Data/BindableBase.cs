/*
 * Provides a base class for objects that announce property changes. Setters call SetProperty,
 * which writes the backing field and raises PropertyChanged only when the value differs.
 * Subscribers are held in the protected _PropertyChanged delegate, and the virtual
 * OnPropertyChanged is the single point where events go out.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace GeneratedCommon.Data {
    public class BindableBase : INotifyPropertyChanged {
        public event PropertyChangedEventHandler PropertyChanged {
            add { _PropertyChanged += value; }
            remove { _PropertyChanged -= value; }
        }

        protected PropertyChangedEventHandler _PropertyChanged { get; private set; }

        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName]string propertyName = null) {
            return SetProperty(ref storage, value, new PropertyChangedEventArgs(propertyName));
        }

        protected void OnPropertyChanged(string propertyName) {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The comparison uses object.Equals, so two nulls count as equal and value types compare
        /// by value. Assigning 5 over 5 returns false and raises nothing. Assigning 6 over 5 stores
        /// 6, raises the event with the given args, and returns true.
        /// </summary>
        protected bool SetProperty<T>(ref T storage, T value, PropertyChangedEventArgs e) {
            if (object.Equals(storage, value)) {
                return false;
            }

            storage = value;
            OnPropertyChanged(e);
            return true;
        }

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e) {
            _PropertyChanged?.Invoke(this, e);
        }
    }
}
