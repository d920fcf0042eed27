/*
 * Holds the side menu's state. MenuItemViewModel is one row with a page id and a selection flag.
 * MenuViewModel builds the fixed list of rows, keeps only the tapped row selected, and asks the
 * main page to navigate using that row's id. It also raises ConnectionStatus and SignalRStatus
 * again whenever a connectivity or signalRService event fires, so the labels show the current
 * state text.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;

using EvdaTo.Mobile.Models;
using EvdaTo.Mobile.Services;
using EvdaTo.Mobile.Views;

using Xamarin.Forms;

namespace EvdaTo.Mobile.ViewModels
{
    /// <summary>
    /// One entry of the side menu; Id is the page it opens.
    /// </summary>
    public class MenuItemViewModel : BaseViewModel
    {
        private bool isSelected;

        /// <summary>
        /// Cast to int and passed to MainPage.NavigateFromMenu, so its value must match what that
        /// method expects.
        /// </summary>
        public PageType Id { get; set; }

        public bool IsSelected
        {
            get => isSelected;
            set => SetProperty(ref isSelected, value);
        }
    }

    /// <summary>
    /// View model for the side menu: the signed-in user, the connection and hub states and the
    /// pages to open.
    /// </summary>
    public class MenuViewModel : BaseViewModel
    {
        private readonly ISessionService sessionService;
        private readonly IConnectivityService connectivityService;
        private readonly ISignalRService signalRService;

        public MenuViewModel()
        {
            sessionService = DependencyService.Get<ISessionService>();
            connectivityService = DependencyService.Get<IConnectivityService>();
            signalRService = DependencyService.Get<ISignalRService>();

            Title = "Menu";

            // A new session opens on the profile page, so its item starts highlighted.
            MenuItems = new ObservableCollection<MenuItemViewModel>
            {
                new MenuItemViewModel { Id = PageType.Notifications, Title = "Notifications" },
                new MenuItemViewModel { Id = PageType.Search, Title = "Search" },
                new MenuItemViewModel { Id = PageType.MapSearch, Title = "Map" },
                new MenuItemViewModel { Id = PageType.Profile, Title = "Profile", IsSelected = true },
                new MenuItemViewModel { Id = PageType.About, Title = "About" },
                new MenuItemViewModel { Id = PageType.Login, Title = "Logout" }
            };

            // Command<T> passes the tapped row in as its parameter.
            MenuItemTappedCommand = new Command<MenuItemViewModel>(async item => await OnMenuItemTappedAsync(item));

            // One handler serves all three connectivity events; each just makes the view read
            // ConnectionStatus again, which formats the current state.
            EventHandler connectionChanged = (sender, e) => OnPropertyChanged(nameof(ConnectionStatus));
            connectivityService.OnConnectionEstablished += connectionChanged;
            connectivityService.OnConnectionLost += connectionChanged;
            connectivityService.OnConnectionConstrained += connectionChanged;

            // The same applies to the three signalRService events and SignalRStatus.
            EventHandler signalRChanged = (sender, e) => OnPropertyChanged(nameof(SignalRStatus));
            signalRService.Connected += signalRChanged;
            signalRService.Connecting += signalRChanged;
            signalRService.Disconnected += signalRChanged;
        }

        public ObservableCollection<MenuItemViewModel> MenuItems { get; }

        public ICommand MenuItemTappedCommand { get; }

        /// <summary>
        /// Null when no user is signed in, instead of throwing.
        /// </summary>
        public string Username => sessionService.CurrentUser?.Username;

        public string ConnectionStatus => $"Connection: {connectivityService.ConnectionState}";

        public string SignalRStatus => $"Notifications: {signalRService.ConnectionState}";

        private async Task OnMenuItemTappedAsync(MenuItemViewModel tappedItem)
        {
            // Clears every other row and selects the tapped one, so only one row stays selected.
            // Tapping Logout selects that row too.
            foreach (var item in MenuItems)
            {
                item.IsSelected = item == tappedItem;
            }

            // Application.Current.MainPage must be a MainPage or the cast throws. Navigation
            // starts only after the selection has changed.
            await ((MainPage)Application.Current.MainPage).NavigateFromMenu((int)tappedItem.Id);
        }
    }
}
