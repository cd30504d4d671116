/*
 * Passes analytics events, events with parameters, and errors on to the Flurry Api unchanged.
 */
using System;
using System.Collections.Generic;
using FlurryWP7SDK;
using FlurryWP7SDK.Models;

namespace Words.Utils
{
    /// <summary>Analytics events and errors, handed to Flurry.</summary>
    public static class FlurryLogger
    {
        public static void Write(string eventName)
        {
            Api.LogEvent(eventName);
        }

        public static void WriteParam(string eventName, List<Parameter> parameters)
        {
            Api.LogEvent(eventName, parameters);
        }

        /// <summary>
        /// The where argument names the place of the error and goes to Flurry as its message.
        /// </summary>
        public static void WriteError(string where, Exception exception)
        {
            Api.LogError(where, exception);
        }
    }
}
