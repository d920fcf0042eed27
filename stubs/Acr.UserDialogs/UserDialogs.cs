// Stand-in for Acr.UserDialogs: the loading indicator. It shows from Loading() until the returned
// IDisposable is disposed; IsLoading and LoadingShownCount let tests see it.
using System;
using System.Threading;

namespace Acr.UserDialogs
{
    public class UserDialogs
    {
        static Func<object> topActivityFactory;
        static int loadingCount;
        static int loadingShownCount;

        /// <summary>Called from the first activity: the factory gives the activity dialogs attach to.</summary>
        public static void Init(Func<object> topActivityFactory) => UserDialogs.topActivityFactory = topActivityFactory;

        static readonly UserDialogs instance = new UserDialogs();

        public static UserDialogs Instance =>
            topActivityFactory == null ? throw new InvalidOperationException("UserDialogs.Init must be called from the first activity.") : instance;

        /// <summary>Stand-in only: a loading indicator is showing now.</summary>
        public static bool IsLoading => Volatile.Read(ref loadingCount) > 0;

        /// <summary>Stand-in only: how many times a loading indicator has been shown.</summary>
        public static int LoadingShownCount => Volatile.Read(ref loadingShownCount);

        public IDisposable Loading()
        {
            if (topActivityFactory() == null)
                throw new InvalidOperationException("No activity to show the loading indicator on.");
            Interlocked.Increment(ref loadingShownCount);
            Interlocked.Increment(ref loadingCount);
            return new Indicator();
        }

        class Indicator : IDisposable
        {
            int disposed;

            public void Dispose()
            {
                if (Interlocked.Exchange(ref disposed, 1) == 0)
                    Interlocked.Decrement(ref loadingCount);
            }
        }
    }
}
