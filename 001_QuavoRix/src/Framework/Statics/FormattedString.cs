using System.Globalization;

/// <summary>
/// Amounts as text: grouped digits with up to two decimals ("1,234.5"), or short ("1.23K", "4.5M", "2B").
/// </summary>
public static class FormattedString
{
    public static string FromDouble(double value, bool shortForm = false)
    {
        if (shortForm)
        {
            string[] units = { "", "K", "M", "B" };
            int u = 0;
            while (u < units.Length - 1 && System.Math.Abs(value) >= 1000)
            {
                value /= 1000;
                u++;
            }
            return value.ToString("0.##", CultureInfo.InvariantCulture) + units[u];
        }
        return value.ToString("#,0.##", CultureInfo.InvariantCulture);
    }
}
