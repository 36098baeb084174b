using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace CydeNex.Model
{
    /// <summary>
    /// Raises PropertyChanged whenever a property is set to a new value, so that bound controls follow the model.
    /// </summary>
    public abstract class NotifyObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
