using System.ComponentModel;

namespace EvdaTo.Mobile.ViewModels
{
    /// <summary>
    /// View model contract: a busy flag and a title, both settable, with change notification.
    /// </summary>
    public interface IViewModel : INotifyPropertyChanged
    {
        bool IsBusy { get; set; }
        string Title { get; set; }
    }
}
