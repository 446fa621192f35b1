using System.ComponentModel;
using System.Threading.Tasks;

namespace dalveTro.Shared.ViewModels.Base
{
    /// <summary>
    /// Base of the view models: change notification for the bindings and the navigation parameter.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Receives the parameter given to NavigateToAsync once the page is shown.
        /// </summary>
        public virtual Task InitializeAsync(object navigationData)
        {
            return Task.FromResult(false);
        }
    }
}
