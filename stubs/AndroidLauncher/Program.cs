// Stand-in for Android's launcher: starts MainActivity on the stand-in phone (stubs/Android) as a tap on
// the app's icon does (OnCreate, OnStart, OnResume), points the app at the server stand-in once its
// first screen shows, and prints that screen: the page, its title, its labels and buttons.
// Usage: dotnet run --project stubs/AndroidLauncher -- --server http://127.0.0.1:5080
using System;
using System.Threading;
using Android;
using EvdaTo.Mobile.Android;
using EvdaTo.Mobile.Services;
using Xamarin.Forms;

var server = "http://127.0.0.1:5080";
for (var i = 0; i < args.Length - 1; i++)
    if (args[i] == "--server")
        server = args[i + 1].TrimEnd('/');

Phone.Launch<MainActivity>();

// LoginViewModel points the session at the chosen environment each time it is made, so the server
// stand-in's address is set once the first screen is up.
var session = DependencyService.Get<ISessionService>();
session.BaseApiUrl = server + "/api/v2/";
session.BaseSignalRUrl = server + "/hub";

Thread.Sleep(1000);
Console.WriteLine(Phone.Run(Phone.Describe));
foreach (var crash in Phone.Crashes)
    Console.WriteLine($"  crash  {crash.GetType().Name}: {crash.Message}");
return Phone.Crashes.Count == 0 ? 0 : 1;
