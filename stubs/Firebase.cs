// Stand-in for Firebase Analytics for Unity (Firebase.Analytics): the analytics service, which can't be
// had here. Each event is printed as the service would record it.
using System;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, string parameterName, long parameterValue) =>
            Console.WriteLine("[analytics] " + name + " " + parameterName + "=" + parameterValue);
    }
}
