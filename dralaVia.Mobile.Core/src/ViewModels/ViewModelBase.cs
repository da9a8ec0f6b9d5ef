/*
 * Raises property-change notices for data binding and tracks a busy flag. Subclass setters call
 * OnPropertyChanged or FirePropertyChanged, which both route through the virtual
 * TriggerPropertyChanged pair so subclasses can intercept notices; IsBusy skips that route.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using dralaVia.Mobile.Core.Validation;

namespace dralaVia.Mobile.Core.ViewModels
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public bool IsBusy
        {
            get => isBusy;
            set
            {
                // Setting the same value again raises no notice.
                if (isBusy == value)
                    return;
                isBusy = value;
                // Raised directly, so overrides of TriggerPropertyChanged never see IsBusy
                // changes.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsBusy"));
            }
        }
        private bool isBusy;
        /// <summary>
        /// Null until a handler subscribes, so each raise uses ?. and does nothing without
        /// subscribers.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Reports valid unless a subclass overrides this.
        /// </summary>
        public virtual ValidationResult Validates() => new ValidationResult(true);
        protected virtual void TriggerPropertyChanged(string propertyName)
        {
            // Forwards to the args overload, so overriding that one overload catches every routed
            // notice.
            TriggerPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
        protected virtual void TriggerPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, e);
        }
        /// <summary>
        /// Called with no argument from a Title setter, the compiler supplies "Title".
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null) => TriggerPropertyChanged(propertyName);
        protected void FirePropertyChanged(string propertyName) => TriggerPropertyChanged(propertyName);
    }
}
