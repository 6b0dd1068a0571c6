namespace Logs
{
    /// <summary>
    /// Where the log lines go; both off until a caller turns them on.
    /// </summary>
    public static class Prefs
    {
        public static bool printInConsole;
        public static bool raiseEvents;
    }
}
