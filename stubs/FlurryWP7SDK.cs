// Stand-in for FlurryWP7SDK, the analytics service: each event or error is printed.
using System;
using System.Collections.Generic;
using System.Linq;
using FlurryWP7SDK.Models;

namespace FlurryWP7SDK
{
    public static class Api
    {
        public static void LogEvent(string eventName) { LogEvent(eventName, new List<Parameter>()); }

        /// <summary>
        /// Printed to the console here; Flurry's Api sends the event and its parameters to its
        /// analytics service.
        /// </summary>
        public static void LogEvent(string eventName, List<Parameter> parameters)
        {
            Console.WriteLine("analytics: " + eventName + string.Concat(parameters.Select(p => " " + p.Name + "=" + p.Value)));
        }

        public static void LogError(string message, Exception exception)
        {
            Console.WriteLine("analytics: error in " + message + ": " + exception.Message);
        }
    }
}

namespace FlurryWP7SDK.Models
{
    public class Parameter
    {
        public string Name, Value;
        public Parameter(string name, string value) { Name = name; Value = value; }
    }
}
