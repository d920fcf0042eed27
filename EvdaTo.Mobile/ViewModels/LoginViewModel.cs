/*
 * Backs the sign-in screen. The constructor resolves the session and authentication services and
 * picks an environment based on whether a debugger is attached, which switches the session right
 * away. It then copies the company code from the session. SignInCommand checks the fields, calls
 * the authentication service under a loading dialog, and turns any failure into the Message text.
 * HavingTroubleCommand counts taps, unlocks the environment picker from the third tap on, and
 * shows a help alert with the app version.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;

using Acr.UserDialogs;

using EvdaTo.Mobile.Models.Exceptions;
using EvdaTo.Mobile.Services;

using Xamarin.Essentials;
using Xamarin.Forms;

namespace EvdaTo.Mobile.ViewModels
{
    public class LoginViewModel : BaseViewModel
    {
        private readonly ISessionService sessionService;
        private readonly IAuthenticationService authenticationService;

        private bool canChangeEnvironment;
        private int havingTroubleTapCount;
        private string selectedEnvironment;
        private string message = String.Empty;
        private string username;
        private string password;
        private string companyCode;

        /// <summary>
        /// The services must be resolved before SelectedEnvironment is assigned, because its setter
        /// calls sessionService.ChangeEnvironmentTo. CompanyCode is read from the session only
        /// after the environment has been set.
        /// </summary>
        public LoginViewModel()
        {
            sessionService = DependencyService.Get<ISessionService>();
            authenticationService = DependencyService.Get<IAuthenticationService>();

            Title = "SignIn";

            SignInCommand = new Command(async () => await SignInAsync());
            HavingTroubleCommand = new Command(async () => await HavingTroubleAsync());

            // With a debugger attached, the picker starts unlocked and the session uses
            // Development. Otherwise the session uses Live and CanChangeEnvironment stays false
            // until HavingTroubleAsync unlocks it.
            if (Debugger.IsAttached)
            {
                CanChangeEnvironment = true;
                SelectedEnvironment = Models.Constants.Environment.Development;
                Username = "";
                Password = "";
            }
            else
            {
                SelectedEnvironment = Models.Constants.Environment.Live;
            }

            CompanyCode = sessionService.CompanyCode;
        }

        /// <summary>
        /// The setter does not compare against the old value, so every assignment, even of the same
        /// string, calls ChangeEnvironmentTo and raises PropertyChanged.
        /// </summary>
        public string SelectedEnvironment
        {
            get => selectedEnvironment;
            set
            {
                selectedEnvironment = value;
                sessionService.ChangeEnvironmentTo(value);

                OnPropertyChanged();
            }
        }

        public ICommand SignInCommand { get; }
        public ICommand HavingTroubleCommand { get;  }

        public string Username
        {
            get => username;
            set
            {
                username = value;
                OnPropertyChanged();
            }
        }

        public string Password
        {
            get => password;
            set
            {
                password = value;
                OnPropertyChanged();
            }
        }

        public string CompanyCode
        {
            get => companyCode;
            set
            {
                companyCode = value;
                OnPropertyChanged();
            }
        }

        public string Message
        {
            get => message;
            set => SetProperty(ref message, value);
        }

        /// <summary>
        /// The setter is private, so only the constructor and HavingTroubleAsync change this value,
        /// and both only set it to true.
        /// </summary>
        public bool CanChangeEnvironment
        {
            get => canChangeEnvironment;
            private set
            {
                canChangeEnvironment = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Each read builds a new three-item list in a fixed order.
        /// </summary>
        public System.Collections.Generic.IEnumerable<string> Environments => new System.Collections.Generic.List<string>
        {
            Models.Constants.Environment.Live,
            Models.Constants.Environment.Test,
            Models.Constants.Environment.Development
        };

        /// <summary>
        /// The local check runs only when CompanyCode is blank; in that case a blank username or
        /// password sets the message and returns without calling the service. When a company code
        /// is present, LoginAsync is called whatever the other two fields hold.
        /// </summary>
        private async Task SignInAsync()
        {
            if (string.IsNullOrWhiteSpace(CompanyCode))
            {
                if (string.IsNullOrWhiteSpace(Username) || string.IsNullOrWhiteSpace(Password))
                {
                    Message = "The username or password you entered is incorrect";
                    return;
                }
            }

            // Disposing the loading handle at the end of the using block dismisses the dialog both
            // after success and after a caught exception.
            using (UserDialogs.Instance.Loading())
            {
                try
                {
                    await authenticationService.LoginAsync(Username, Password, CompanyCode);
                }
                catch (ApiException ex)
                {
                    // A 401 shows the same text as the local check; any other status shows the
                    // exception's own message.
                    Message = ex.StatusCode == HttpStatusCode.Unauthorized
                        ? "The username or password you entered is incorrect"
                        : ex.Message;
                }
                catch (Exception ex)
                {
                    Message = ex.Message;
                }
            }
        }

        private async Task HavingTroubleAsync()
        {
            // The counter is never reset. Taps one and two only show the alert; tap three and
            // every later tap also set CanChangeEnvironment.
            havingTroubleTapCount++;

            if (havingTroubleTapCount >= 3)
            {
                CanChangeEnvironment = true;
            }

            await Application.Current.MainPage.DisplayAlert("Help!",
                $"Version {GetVersion()}\n\n"+
                "Please contact your on-site system administrator for help with your login and/or password.",
                "Ok");
        }

        /// <summary>
        /// For example, VersionString "1.2" and BuildString "45" give "1.2 (Build 45)".
        /// </summary>
        private string GetVersion()
        {
            return $"{AppInfo.VersionString} (Build {AppInfo.BuildString})";
        }
    }
}
