/*
 * Base for the view models: it implements INotifyPropertyChanged and adds a RequestClose event,
 * which Close raises. Setters call OnPropertyChanged with one name, or NotifyPropertyChanged with
 * several, and both funnel into the virtual overload that invokes PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace LoaCheck.ViewModel
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised when a property on this object has a new value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised when this workspace should be removed from the UI.
        /// </summary>
        public event EventHandler RequestClose;

        public void Close()
        {
            // With no subscribers, Close does nothing.
            if (RequestClose != null)
            {
                RequestClose(this, EventArgs.Empty);
            }
        }
        #region INPCImplementation
        /// <summary>
        /// CallerMemberName fills in the calling property's name when the argument is omitted.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raises one event per name, in the order the names are given.
        /// </summary>
        protected virtual void NotifyPropertyChanged(params string[] propertyName)
        {
            foreach (var item in propertyName)
            {
                this.OnPropertyChanged(item);
            }
        }

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // The handler is copied first, so a subscriber removed between the null check and the
            // call cannot cause a null reference.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        #endregion

    }

}
