// Stand-in for Microsoft.AppCenter, .Analytics and .Crashes (an analytics service that can't be had
// here): it records what it is given, so a run or test can see it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        static readonly List<Type> startedServices = new List<Type>();

        /// <summary>Stand-in only: the services started so far.</summary>
        public static IReadOnlyList<Type> StartedServices
        {
            get { lock (startedServices) return startedServices.ToArray(); }
        }

        /// <summary>A service already started is not started again.</summary>
        public static void Start(string appSecret, params Type[] services)
        {
            lock (startedServices)
                foreach (var service in services)
                    if (!startedServices.Contains(service))
                        startedServices.Add(service);
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public class Analytics
    {
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
        static readonly List<Exception> trackedErrors = new List<Exception>();

        /// <summary>Stand-in only: the errors tracked so far.</summary>
        public static IReadOnlyList<Exception> TrackedErrors
        {
            get { lock (trackedErrors) return trackedErrors.ToArray(); }
        }

        /// <summary>Recorded only once Crashes has been started through AppCenter.Start.</summary>
        public static void TrackError(Exception exception)
        {
            if (!AppCenter.StartedServices.Contains(typeof(Crashes)))
                return;
            lock (trackedErrors)
                trackedErrors.Add(exception);
        }
    }
}
