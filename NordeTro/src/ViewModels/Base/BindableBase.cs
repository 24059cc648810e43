/*
 * Base for view models that raises PropertyChanged when a property set through SetProperty
 * actually changes value.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace NordeTro.ViewModels.Base
{

    public class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills the name of the calling property, so setters need not pass it.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns false and raises nothing when Equals finds the values equal. For example,
        /// setting IsBusy to true twice notifies only once.
        /// </summary>
        protected virtual bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (Equals(field, value))
                return false;

            field = value;

            this.OnPropertyChanged(propertyName);
            return true;
        }

    }
}
