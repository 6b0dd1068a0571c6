using System.Text.RegularExpressions;

/// <summary>
/// Checks for what the user types in forms.
/// </summary>
public static class Validation
{
    public static bool IsEmail(string s)
    {
        return !IsNullOrEmpty(s) && Regex.IsMatch(s.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
    }

    public static bool HasLengthBetween(string s, int min, int max)
    {
        return s != null && s.Length >= min && s.Length <= max;
    }

    public static bool HasEmptyChars(string s)
    {
        return s != null && Regex.IsMatch(s, @"\s");
    }

    // Blanks alone count as empty.
    public static bool IsNullOrEmpty(string s)
    {
        return s == null || s.Trim().Length == 0;
    }
}
