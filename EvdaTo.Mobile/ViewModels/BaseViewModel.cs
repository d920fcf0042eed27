/*
 * Shared change notification for the app's view models. SetProperty writes a backing field and
 * raises PropertyChanged only when the new value differs from the old one. OnPropertyChanged lets
 * derived classes raise changes for computed properties that have no backing field.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using JetBrains.Annotations;

namespace EvdaTo.Mobile.ViewModels
{
    /// <summary>
    /// Base of the app's view models: holds IsBusy and Title and raises PropertyChanged.
    /// </summary>
    public class BaseViewModel : IViewModel
    {
        private bool isBusy;
        private string title = string.Empty;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsBusy
        {
            get => isBusy;
            set => SetProperty(ref isBusy, value);
        }

        public string Title
        {
            get => title;
            set => SetProperty(ref title, value);
        }

        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "", Action onChanged = null)
        {
            // Equal values return false and raise no event, so setting the same value does not
            // refresh bindings. This also stops handlers that set the same value back from
            // looping.
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
            {
                return false;
            }

            backingStore = value;
            // onChanged runs after the field is written but before this property's event, so
            // dependent notifications and side effects already see the new value.
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        [NotifyPropertyChangedInvocator]
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // When no name is passed, propertyName is the calling member's name.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
