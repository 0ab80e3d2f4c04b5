/*
 * Gives view models one change-notification event; subclasses call OnPropertyChanged with the
 * property's name, and nothing is raised while no one subscribes.
 */
using System.ComponentModel;

namespace VstoInstaller.Models
{
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
