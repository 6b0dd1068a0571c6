using UnityEngine;

/// <summary>
/// Log lines of the UI screens. A message given without arguments is written as it is.
/// </summary>
public static class UILogger
{
    public static void Log(string message, params object[] args)
    {
        Debug.Log(args.Length == 0 ? message : string.Format(message, args));
    }
}
