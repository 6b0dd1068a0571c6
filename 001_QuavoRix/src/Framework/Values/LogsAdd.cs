using System;
using UnityEngine;

namespace Logs
{
    /// <summary>
    /// Writes the program's log lines through Debug: infos when Prefs.printInConsole is on, errors
    /// always. With Prefs.raiseEvents on, every line also goes to Added.
    /// </summary>
    public static class Add
    {
        public static event Action<string> Added;

        public static void Info(object message, GameObject context = null) {
            if (Prefs.printInConsole) Debug.Log(message, context);
            Raise(message);
        }

        public static void InfoFormat(string format, params object[] args) {
            Info(string.Format(format, args));
        }

        public static void Error(string message, GameObject context = null) {
            Debug.LogError(message, context);
            Raise(message);
        }

        static void Raise(object message) {
            if (Prefs.raiseEvents && Added != null) Added(message == null ? "Null" : message.ToString());
        }
    }
}
